/*
 * Builds request paths for the additional-service records of one phId and passes them to
 * HttpRequestHelper, which makes the GET or POST call and returns the typed result inside
 * APIResponse. Each method formats its own URL from a template with StringBuilder.AppendFormat, so
 * calls share no per-call state. The only shared state is the helper chosen by the constructor and
 * the encoded token. Single records are read by GET with ids in the path, while listing, creating,
 * editing and deleting send a body by POST.
 */
using System;
using System.Threading.Tasks;
using Soldera.Models.Phs;
using Soldera.Models.Requests;

namespace Soldera.SA.PHSA
{
    public class AdditionalServicesServiceAccess
    {
        /// <summary>
        /// Read only by FindAdditionalServicePhById; if it was never set, AppendFormat writes the
        /// null as an empty string, giving 'authToken=&amp;phId=...'.
        /// </summary>
        private string authToken;
        private HttpRequestHelper httpRequestHelper;

        public string AuthToken
        {
            get
            {
                return authToken;
            }
            set
            {
                // Encoding happens once here, so callers pass the raw token and the getter returns
                // the encoded text, not the value that was set.
                authToken = httpRequestHelper.UrlEncode(value);
            }
        }

        /// <summary>
        /// Leaves the choice of base address to HttpRequestHelper's own default.
        /// </summary>
        public AdditionalServicesServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }

        public AdditionalServicesServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }

        /// <summary>
        /// The paging query travels as the POST body; only phId goes in the URL.
        /// </summary>
        public async Task<APIResponse<PagedResponse<AdditionalService>>> FindAdditionalServices(long phId, PropertiesPaginationQuery param)
        {
            string urlAndParameters = "/AdditionalServices/Index?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<PagedResponse<AdditionalService>>(serviceUrl, param);
        }

        public async Task<APIResponse<AdditionalService>> FindAdditionalService(long phId, long AdditionalServiceId)
        {
            // Placeholders are matched by number, not by position: phId 7 and AdditionalServiceId
            // 42 give '/AdditionalServices/AdditionalService/42?phId=7'.
            string urlAndParameters = "/AdditionalServices/AdditionalService/{1}?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId, AdditionalServiceId).ToString();

            return await httpRequestHelper.Get<AdditionalService>(serviceUrl);
        }

        public async Task<APIResponse<bool>> CreateAdditionalService(long phId, AdditionalService additionalService, string propertyCode)
        {
            // propertyCode is encoded, so characters such as '&' or '=' in it stay in the value.
            string urlAndParameters = "/AdditionalServices/Create?phId={0}&propertyCode={1}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId, httpRequestHelper.UrlEncode(propertyCode)).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, additionalService);
        }

        public async Task<APIResponse<bool>> EditAdditionalService(long phId, AdditionalService additionalService)
        {
            string urlAndParameters = "/AdditionalServices/Edit?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, additionalService);
        }

        /// <summary>
        /// The URL carries no record id, so the record to delete is identified only by what the
        /// posted object contains.
        /// </summary>
        public async Task<APIResponse<bool>> DeleteAdditionalService(long phId, AdditionalService additionalService)
        {
            string urlAndParameters = "/AdditionalServices/Delete?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, additionalService);
        }

        public async Task<APIResponse<AdditionalService>> FindAdditionalServicePhById(long phId, long id)
        {
            // The token is argument {0} but sits in the query, after the id in the path.
            string urlAndParameters = "/AdditionalServices/AdditionalService/{1}?authToken={0}&phId={2}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, authToken, id, phId).ToString();

            return await httpRequestHelper.Get<AdditionalService>(serviceUrl);
        }
    }
}
