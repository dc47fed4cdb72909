using System.Text;
using System.Threading.Tasks;
using Soldera.Models.Phs;
using Soldera.Models.Requests;

namespace Soldera.SA.PHSA
{
    /// <summary>
    /// MessagesServiceAccess, handle request with Messages JSON Webservice
    /// </summary>
    public class MessagesServiceAccess
    {
        private string authToken;
        /// <summary>
        /// Stored URL-encoded so it goes straight into the query string.
        /// </summary>
        public string AuthToken
        {
            get { return authToken; }
            set { authToken = httpRequestHelper.UrlEncode(value); }
        }
        private HttpRequestHelper httpRequestHelper;

        public MessagesServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }

        public MessagesServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }

        /// <summary>
        /// Find Messages List; UserId keeps the messages the user sent or receives, PropertyId
        /// those sent to that property.
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="param">MessagesPaginationQuery instance</param>
        public async Task<APIResponse<PagedResponse<Message>>> FindMessages(long phId, MessagesPaginationQuery param)
        {
            string formatUrlMessageList = "/Messages/Index?phId={0}";
            StringBuilder urlMessages = new StringBuilder();
            urlMessages.AppendFormat(formatUrlMessageList, phId);
            return await httpRequestHelper.Post<PagedResponse<Message>>(urlMessages.ToString(), param);
        }
    }
}
