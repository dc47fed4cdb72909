/*
 * Wraps the document endpoints of one phId in typed async calls. Each method formats a relative
 * URL and passes it to HttpRequestHelper, and the helper's Get or Post result is returned
 * unchanged inside APIResponse. The helper is fixed by the constructor, and the URL-encoded token
 * is the only other state. Only FindDocumentPhById puts that token in the URL.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Soldera.Models.Phs;
using Soldera.Models.Requests;

namespace Soldera.SA.PHSA
{
    public class DocumentsServiceAccess
    {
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
                // Callers set the raw token; reading AuthToken back returns the encoded text.
                authToken = httpRequestHelper.UrlEncode(value);
            }
        }

        public DocumentsServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }

        public DocumentsServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }

        /// <summary>
        /// The whole list comes back from one GET, with no paging parameters.
        /// </summary>
        public async Task<APIResponse<List<Document>>> FindDocuments(long phId)
        {
            string urlAndParameters = "/Documents/Index?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Get<List<Document>>(serviceUrl);
        }

        public async Task<APIResponse<Document>> FindDocument(long phId, Guid documentId)
        {
            string urlAndParameters = "/Documents/Document/{1}?phId={0}";

            // A Guid formats as hyphenated hex digits, so the path needs no encoding, e.g.
            // '/Documents/Document/3f2504e0-4f89-11d3-9a0c-0305e82c3301?phId=5'.
            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId, documentId).ToString();

            return await httpRequestHelper.Get<Document>(serviceUrl);
        }

        public async Task<APIResponse<bool>> CreateDocument(long phId, Document document)
        {
            string urlAndParameters = "/Documents/Create?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, document);
        }

        public async Task<APIResponse<bool>> EditDocument(long phId, Document document)
        {
            string urlAndParameters = "/Documents/Edit?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, document);
        }

        /// <summary>
        /// No id appears in the URL; the posted Document alone tells the service which record to
        /// delete.
        /// </summary>
        public async Task<APIResponse<bool>> DeleteDocument(long phId, Document document)
        {
            string urlAndParameters = "/Documents/Delete?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, document);
        }

        public async Task<APIResponse<Document>> FindDocumentPhById(long phId, Guid id)
        {
            // Argument {1} is the Guid and {0} the token; a token that was never set is written as
            // an empty string after 'authToken='.
            string urlAndParameters = "/Documents/Document/{1}?authToken={0}&phId={2}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, authToken, id, phId).ToString();

            return await httpRequestHelper.Get<Document>(serviceUrl);
        }
    }
}
