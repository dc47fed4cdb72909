/*
 * Stores one answer to a ConsultingQuestion from a consultant User. Rate is nullable, so an answer
 * may have no rating, and Shown is a separate flag.
 */
using Soldera.Models.Security;
using System;
namespace Soldera.Models.Consulting
{
    public class ConsultingQuestionAnswer
    {
        public Guid ConsultingAnswerId { get; set; }
        public ConsultingQuestion Question { get; set; }
        public string Answer { get; set; }
        public int? Rate { get; set; }
        public User Consultant { get; set; }
        public DateTime Date { get; set; }
        public bool Shown { get; set; }


    }
}
