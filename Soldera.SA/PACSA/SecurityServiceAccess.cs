using System.Text;
using System.Threading.Tasks;
using Soldera.Models.Requests;
using Soldera.Models.Security;
using Soldera.SA.PHSA;

namespace Soldera.SA.PACSA
{
    /// <summary>
    /// SecurityServiceAccess, handle request with Users JSON Webservice (PacAPIURL)
    /// </summary>
    public class SecurityServiceAccess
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

        public SecurityServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }

        public SecurityServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }

        /// <summary>
        /// Find User By Id
        /// </summary>
        /// <param name="userId">User Id</param>
        public async Task<APIResponse<User>> FindUserById(long userId)
        {
            string formatUrlUser = "/Users/User/{0}?authToken={1}";
            StringBuilder urlUser = new StringBuilder();
            urlUser.AppendFormat(formatUrlUser, userId, this.authToken);
            return await httpRequestHelper.Get<User>(urlUser.ToString());
        }
    }
}
