/*
 * Builds relative URLs for the Residents web service and hands them to a HttpRequestHelper that
 * each instance owns, which makes the call and wraps the reply in an APIResponse. The list,
 * create, edit and delete calls go out through Post, with the pagination query or the resident as
 * the payload. Single lookups use Get, with everything in the URL. A token set through AuthToken
 * is stored encoded and is read only by FindResidentPhById, while the other calls carry just phId
 * in their query string. If AuthToken is never set, that lookup's URL gets an empty authToken
 * value.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Soldera.Models.Phs;
using Newtonsoft.Json;
using Soldera.Models.Requests;

namespace Soldera.SA.PHSA
{
    /// <summary>
    /// ResidentServiceAccess, handle request with Residents JSON Webservice
    /// </summary>
    public class ResidentsServiceAccess
    {
        /// <summary>
        /// AuthToken
        /// </summary>
        private string authToken;
        public string AuthToken
        {
            get { return authToken; }
            // The value is encoded once here, so callers pass the raw token and the getter returns
            // the encoded form. The setter relies on httpRequestHelper, which both constructors
            // assign.
            set { authToken = httpRequestHelper.UrlEncode(value); }
        }
        private HttpRequestHelper httpRequestHelper;
        /// <summary>
        /// Residents Service Access Constructor
        /// </summary>
        public ResidentsServiceAccess()
        {
            // No endpoint is given, so the choice of endpoint is left to HttpRequestHelper's own
            // default.
            httpRequestHelper = new HttpRequestHelper();
        }
        /// <summary>
        /// Residents Service Access Constructor, with conf
        /// </summary>
        public ResidentsServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }
        /// <summary>
        /// Find Residents List
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="propertiesPaginationQuery">PropertiesPaginationQuery instance</param>
        public async Task<APIResponse<PagedResponse<Resident>>> FindResidents(long phId, PropertiesPaginationQuery propertiesPaginationQuery)
        {
            string formatUrlResidentList = "/Residents/Index?phId={0}";
            StringBuilder urlResidents = new StringBuilder();
            // Only phId goes into the URL; paging and filter settings travel in the posted query
            // object.
            urlResidents.AppendFormat(formatUrlResidentList, phId);
            return await httpRequestHelper.Post<PagedResponse<Resident>>(urlResidents.ToString(), propertiesPaginationQuery);
        }
        /// <summary>
        /// Find Resident
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="residentId">Resident iD</param>
        public async Task<APIResponse<Resident>> FindResident(long phId, long residentId)
        {
            string formatUrlResident = "/Residents/Resident/{1}?phId={0}";
            StringBuilder urlResident = new StringBuilder();
            // Arguments are positional, with {0} as phId and {1} as residentId, so phId 7 and
            // residentId 42 give "/Residents/Resident/42?phId=7".
            urlResident.AppendFormat(formatUrlResident, phId, residentId);
            return await httpRequestHelper.Get<Resident>(urlResident.ToString());
        }
        /// <summary>
        /// Create New Resident
        /// </summary>
        /// <param name="resident">Resident</param>
        public async Task<APIResponse<bool>> CreateResident(long phId, Resident resident)
        {
            string formatUrlCreateResident = "/Residents/Create?phId={0}";
            StringBuilder urlCreateResident = new StringBuilder();
            urlCreateResident.AppendFormat(formatUrlCreateResident, phId);
            return await httpRequestHelper.Post<bool>(urlCreateResident.ToString(), resident);
        }
        /// <summary>
        /// Edit Resident
        /// </summary>
        /// <param name="resident">Resident</param>
        public async Task<APIResponse<bool>> EditResident(long phId, Resident resident)
        {
            string formatUrlEditResident = "/Residents/Edit?phId={0}";
            StringBuilder urlEditResident = new StringBuilder();
            urlEditResident.AppendFormat(formatUrlEditResident, phId);
            return await httpRequestHelper.Post<bool>(urlEditResident.ToString(), resident);
        }
        /// <summary>
        /// Delete Resident
        /// </summary>
        /// <param name="resident">Resident</param>
        public async Task<APIResponse<bool>> DeleteResident(long phId, Resident resident)
        {
            string formatUrlDeleteResident = "/Residents/Delete?phId={0}";
            StringBuilder urlDeleteResident = new StringBuilder();
            urlDeleteResident.AppendFormat(formatUrlDeleteResident, phId);
            // Delete is sent as a Post carrying the whole resident rather than as an HTTP DELETE,
            // and the URL holds no resident id.
            return await httpRequestHelper.Post<bool>(urlDeleteResident.ToString(), resident);
        }
        /// <summary>
        /// Find Resident By PH
        /// </summary>
        /// <param name="phId">PH Id</param>
        /// <param name="id">Resident Id</param>
        public async Task<APIResponse<Resident>> FindResidentPhById(long phId, long id)
        {
            string getResidentPhById = "/Residents/Resident/{1}?authToken={0}&phId={2}";

            StringBuilder urlGetResidentPhById = new StringBuilder();
            // The index order differs from FindResident: {0} is the encoded token, {1} the id and
            // {2} phId. So token "abc", id 42 and phId 7 give
            // "/Residents/Resident/42?authToken=abc&phId=7".
            urlGetResidentPhById.AppendFormat(getResidentPhById, this.authToken, id, phId);

            return await httpRequestHelper.Get<Resident>(urlGetResidentPhById.ToString());
        }
    }
}
