/*
 * Records a question that a User asks of a ConsultingProfession, with a ConsultingQuestionStates
 * state, a Ph link and a date. Its Answers hold ConsultingQuestionAnswer items, and each answer
 * points back through Question.
 */
using Soldera.Models.Phs;
using Soldera.Models.Security;
using System;
using System.Collections.Generic;

namespace Soldera.Models.Consulting
{
    public class ConsultingQuestion
    {
        public Guid QuestionId { get; set; }
        public User User { get; set; }
        public ConsultingProfession ConsultingProfession { get; set; }
        public ConsultingQuestionStates State { get; set; }
        public string Question { get; set; }
        public Ph Ph { set; get; }
        public DateTime Date { get; set; }

        public List<ConsultingQuestionAnswer> Answers { get; set; }


    }
}
