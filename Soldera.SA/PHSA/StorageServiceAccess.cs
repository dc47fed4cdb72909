/*
 * Wraps the Storages web service. Each method formats a relative URL with phId and passes it, with
 * a payload where one is needed, to the instance's HttpRequestHelper, then awaits an APIResponse.
 * Listing, create, edit and delete use Post, while FindStorage and FindStoragePhById use Get. The
 * token is kept URL-encoded once assigned through AuthToken, and only FindStoragePhById adds it to
 * a URL, so it has to be set before that call.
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
    /// StorageServiceAccess, handle request with Storages JSON Webservice
    /// </summary>
    public class StorageServiceAccess
    {
        /// <summary>
        /// AuthToken
        /// </summary>
        private string authToken;
        public string AuthToken
        {
            get { return authToken; }
            // Encoding happens on assignment, so passing an already encoded token encodes it
            // again; read AuthToken back only as the encoded value.
            set { authToken = httpRequestHelper.UrlEncode(value); }
        }
        private HttpRequestHelper httpRequestHelper;
        /// <summary>
        /// Storages Service Access Constructor
        /// </summary>
        public StorageServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }
        /// <summary>
        /// Storages Service Access Constructor, with conf
        /// </summary>
        public StorageServiceAccess(string endPoint)
        {
            // The endPoint string is handed straight to the helper, and this class never reads it
            // again.
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }
        /// <summary>
        /// Find Storages List
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="param">PropertiesPaginationQuery instance</param>
        public async Task<APIResponse<PagedResponse<Storage>>> FindStorages(long phId, PropertiesPaginationQuery param)
        {
            string formatUrlStorageList = "/Storages/Index?phId={0}";
            StringBuilder urlStorages = new StringBuilder();
            urlStorages.AppendFormat(formatUrlStorageList, phId);
            // PropertiesPaginationQuery is the same type the other list calls post. It is sent as
            // the body, and the result is a PagedResponse of Storage.
            return await httpRequestHelper.Post<PagedResponse<Storage>>(urlStorages.ToString(), param);
        }
        /// <summary>
        /// Find Storage
        /// </summary>
        /// <param name="phId">The PH Id</param>
        /// <param name="StorageId">Storage iD</param>
        public async Task<APIResponse<Storage>> FindStorage(long phId, long StorageId)
        {
            string formatUrlStorage = "/Storages/Storage/{1}?phId={0}";
            StringBuilder urlStorage = new StringBuilder();
            // phId fills {0} and StorageId fills {1}, so phId 3 and StorageId 15 produce
            // "/Storages/Storage/15?phId=3".
            urlStorage.AppendFormat(formatUrlStorage, phId, StorageId);
            return await httpRequestHelper.Get<Storage>(urlStorage.ToString());
        }
        /// <summary>
        /// Create New Storage
        /// </summary>
        /// <param name="storage">Storage</param>
        public async Task<APIResponse<bool>> CreateStorage(long phId, Storage storage)
        {
            string formatUrlCreateStorage = "/Storages/Create?phId={0}";
            StringBuilder urlCreateStorage = new StringBuilder();
            urlCreateStorage.AppendFormat(formatUrlCreateStorage, phId);
            // Create, edit and delete differ only in the path segment. Each one posts the storage
            // object and gets back an APIResponse<bool>.
            return await httpRequestHelper.Post<bool>(urlCreateStorage.ToString(), storage);
        }
        /// <summary>
        /// Edit Storage
        /// </summary>
        /// <param name="storage">Storage</param>
        public async Task<APIResponse<bool>> EditStorage(long phId, Storage storage)
        {
            string formatUrlEditStorage = "/Storages/Edit?phId={0}";
            StringBuilder urlEditStorage = new StringBuilder();
            urlEditStorage.AppendFormat(formatUrlEditStorage, phId);
            return await httpRequestHelper.Post<bool>(urlEditStorage.ToString(), storage);
        }
        /// <summary>
        /// Delete Storage
        /// </summary>
        /// <param name="storage">Storage</param>
        public async Task<APIResponse<bool>> DeleteStorage(long phId, Storage storage)
        {
            string formatUrlDeleteStorage = "/Storages/Delete?phId={0}";
            StringBuilder urlDeleteStorage = new StringBuilder();
            urlDeleteStorage.AppendFormat(formatUrlDeleteStorage, phId);
            return await httpRequestHelper.Post<bool>(urlDeleteStorage.ToString(), storage);
        }
        /// <summary>
        /// Find Storage By PH
        /// </summary>
        /// <param name="phId">PH Id</param>
        /// <param name="id">Storage Id</param>
        public async Task<APIResponse<Storage>> FindStoragePhById(long phId, long id)
        {
            string getStoragePhById = "/Storages/Storage/{1}?authToken={0}&phId={2}";

            StringBuilder urlGetStoragePhById = new StringBuilder();
            // If AuthToken was never set, the null field formats as an empty string, so phId 3 and
            // id 15 produce "/Storages/Storage/15?authToken=&phId=3".
            urlGetStoragePhById.AppendFormat(getStoragePhById, this.authToken, id, phId);

            return await httpRequestHelper.Get<Storage>(urlGetStoragePhById.ToString());
        }
    }
}
