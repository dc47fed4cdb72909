using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Soldera.Models.Consulting;
using Soldera.Models.Requests;
using Soldera.SA.PHSA;

namespace Soldera.SA.PACSA
{
    /// <summary>
    /// ConsultingServiceAccess, handle request with Consulting JSON Webservice (PacAPIURL)
    /// </summary>
    public class ConsultingServiceAccess
    {
        private string authToken;
        /// <summary>
        /// Stored URL-encoded, like the PHSA classes, so it goes straight into the query string.
        /// </summary>
        public string AuthToken
        {
            get { return authToken; }
            set { authToken = httpRequestHelper.UrlEncode(value); }
        }
        private HttpRequestHelper httpRequestHelper;

        public ConsultingServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }

        public ConsultingServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }

        /// <summary>
        /// Top-level professions, each with its Children and Consultants.
        /// </summary>
        public async Task<APIResponse<List<ConsultingProfession>>> FindProfessionsByParents()
        {
            string formatUrlProfessions = "/Consulting/ProfessionsByParents?authToken={0}";
            StringBuilder urlProfessions = new StringBuilder();
            urlProfessions.AppendFormat(formatUrlProfessions, this.authToken);
            return await httpRequestHelper.Get<List<ConsultingProfession>>(urlProfessions.ToString());
        }

        /// <summary>
        /// The questions of one user, each with its Answers.
        /// </summary>
        /// <param name="userId">User Id</param>
        public async Task<APIResponse<List<ConsultingQuestion>>> FindUserQuestions(long userId)
        {
            string formatUrlQuestions = "/Consulting/UserQuestions?authToken={0}&userId={1}";
            StringBuilder urlQuestions = new StringBuilder();
            urlQuestions.AppendFormat(formatUrlQuestions, this.authToken, userId);
            return await httpRequestHelper.Get<List<ConsultingQuestion>>(urlQuestions.ToString());
        }

        /// <summary>
        /// Create New Question; the service gives it its QuestionId.
        /// </summary>
        /// <param name="question">ConsultingQuestion</param>
        public async Task<APIResponse<bool>> CreateQuestion(ConsultingQuestion question)
        {
            string formatUrlCreateQuestion = "/Consulting/CreateQuestion?authToken={0}";
            StringBuilder urlCreateQuestion = new StringBuilder();
            urlCreateQuestion.AppendFormat(formatUrlCreateQuestion, this.authToken);
            return await httpRequestHelper.Post<bool>(urlCreateQuestion.ToString(), question);
        }
    }
}
