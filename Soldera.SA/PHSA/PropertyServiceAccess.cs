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
    /// PropertyServiceAccess, handle request with Properties JSON Webservice
    /// </summary>
    public class PropertyServiceAccess
    {
        /// <summary>
        /// AuthToken
        /// </summary>
        private string authToken;
        /// <summary>
        /// The setter stores the token already URL-encoded, so the getter returns the encoded form
        /// and the URL builders below insert it without encoding it again.
        /// </summary>
        public string AuthToken
        {
            get { return authToken; }
            // This setter uses httpRequestHelper, so it depends on a constructor having created
            // the helper before AuthToken is assigned.
            set { authToken = httpRequestHelper.UrlEncode(value); }
        }
        private HttpRequestHelper httpRequestHelper;
        /// <summary>
        /// PropertyServiceAccess
        /// </summary>
        public PropertyServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }
        /// <summary>
        /// PropertyServiceAccess
        /// </summary>
        public PropertyServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }
        /// <summary>
        /// Find Properties List
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="param">PropertiesPaginationQuery instance</param>
        public async Task<APIResponse<PagedResponse<Property>>> FindProperties(long phId, PropertiesPaginationQuery param)
        {
            string formatUrlPropertiesList = "/Properties/index?phId={0}";
            StringBuilder urlProperties = new StringBuilder();
            urlProperties.AppendFormat(formatUrlPropertiesList, phId);
            // The paging query goes as the POST body, and unlike the other property calls this URL
            // carries no token.
            return await httpRequestHelper.Post<PagedResponse<Property>>(urlProperties.ToString(), param);
        }
        /// <summary>
        /// Find Property By PH
        /// </summary>
        /// <param name="phId">PH Id</param>
        /// <param name="id">Id</param>
        public async Task<APIResponse<Property>> FindPropertyPhById(long phId, long id)
        {
            // Arguments are given as token, id, phId, so {1} puts the property id in the path, for
            // example id 12 and phId 4 give "/Properties/Property/12?authToken=...&phId=4".
            string getPropertyPhById = "/Properties/Property/{1}?authToken={0}&phId={2}";

            StringBuilder urlGetPropertyPhById = new StringBuilder();
            urlGetPropertyPhById.AppendFormat(getPropertyPhById, this.authToken, id, phId);

            return await httpRequestHelper.Get<Property>(urlGetPropertyPhById.ToString());
        }
        /// <summary>
        /// Creates a new Property
        /// </summary>
        /// <param name="property">The DataContract</param>
        public async Task<APIResponse<long>> CreateProperty(long phId, Property property)
        {

            string createProperty = "/Properties/Create?authToken={0}&phId={1}";

            StringBuilder urlCreateProperty = new StringBuilder();
            urlCreateProperty.AppendFormat(createProperty, this.authToken, phId);

            // Unlike the other services, creation returns a long rather than a bool, which the
            // caller receives from the response.
            return await httpRequestHelper.Post<long>(urlCreateProperty.ToString(), property);
        }
        /// <summary>
        /// Edits a Property
        /// </summary>
        /// <param name="property">The DataContract</param>
        public async Task<APIResponse<bool>> EditProperty(long phId, Property property)
        {

            string editProperty = "/Properties/Edit?authToken={0}&phId={1}";

            StringBuilder urlEditProperty = new StringBuilder();
            urlEditProperty.AppendFormat(editProperty, this.authToken, phId);

            return await httpRequestHelper.Post<bool>(urlEditProperty.ToString(), property);
        }
        /// <summary>
        /// Find Group Names
        /// </summary>
        /// <param name="phId">PH Id</param>
        public async Task<APIResponse<List<string>>> FindGroupNames(long phId)
        {
            string getGroupNames = "/Properties/GroupNames?authToken={0}&phId={1}";

            StringBuilder urlgetGroupNames = new StringBuilder();
            urlgetGroupNames.AppendFormat(getGroupNames, this.authToken, phId);

            return await httpRequestHelper.Get<List<string>>(urlgetGroupNames.ToString());
        }

        /// <summary>
        /// Sets the owner user.
        /// </summary>
        /// <param name="phId">The ph identifier.</param>
        public async Task<APIResponse<bool>> SetOwnerUser(long phId, long userId, string code)
        {

            // The code is encoded here, so characters such as "&" or "=" in it stay in the value;
            // the token is encoded in its setter.
            string sendOwnerInvitation = "/Properties/SetOwnerUser?authToken={0}&userId={1}&code={2}&phId={3}";

            StringBuilder urlSendOwnerInvitation = new StringBuilder();
            urlSendOwnerInvitation.AppendFormat(sendOwnerInvitation, this.authToken, userId, httpRequestHelper.UrlEncode(code), phId);

            // This call changes ownership but is sent as a GET, with all its values in the query
            // string.
            return await httpRequestHelper.Get<bool>(urlSendOwnerInvitation.ToString());
        }

        public async Task<APIResponse<bool>> SendOwnerInvitation(long phId, long propertyId, string email, long? residentId, bool isOwner)
        {
            // The email is encoded, so a "+" in it is not read as a space.
            // A null residentId is formatted as an empty string, giving "ResidentId=&IsOwner=...".
            string sendOwnerInvitation = "/Properties/SendOwnerInvitation?authToken={0}&phId={1}&email={2}&propertyId={3}&ResidentId={4}&IsOwner={5}";
            StringBuilder urlSendOwnerInvitation = new StringBuilder();
            // The argument order must match the placeholders: phId fills {1}, email {2} and
            // propertyId {3}. A bool formats as "True" or "False".
            urlSendOwnerInvitation.AppendFormat(sendOwnerInvitation, this.authToken, phId, httpRequestHelper.UrlEncode(email), propertyId, residentId, isOwner);
            return await httpRequestHelper.Get<bool>(urlSendOwnerInvitation.ToString());
        }
    }
}
