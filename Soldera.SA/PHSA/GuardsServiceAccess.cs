/*
 * Sends guard-related requests for one phId through HttpRequestHelper. These cover guard records,
 * swapping the current guard for a new one, guard requests and their state changes, and an audio
 * upload. Every method formats a relative URL with AppendFormat and returns the helper's
 * APIResponse as it is. SetGuardRequestState and SetAWS read the encoded token, so it should be
 * set before calling either; if it is left null, nothing follows 'authToken='. Records are fetched
 * by GET with ids in the path and written by POST with the object as the body.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Soldera.Models.Phs;
using Soldera.Models.Requests;

namespace Soldera.SA.PHSA
{
    public class GuardsServiceAccess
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
                // The value is stored encoded, so the getter does not return the raw token that
                // was set.
                authToken = httpRequestHelper.UrlEncode(value);
            }
        }

        public GuardsServiceAccess()
        {
            httpRequestHelper = new HttpRequestHelper();
        }

        public GuardsServiceAccess(string endPoint)
        {
            httpRequestHelper = new HttpRequestHelper(endPoint);
        }

        /// <summary>
        /// Returns every guard in one list from a plain GET; this list has no paging.
        /// </summary>
        public async Task<APIResponse<List<Guard>>> FindGuards(long phId)
        {
            string urlAndParameters = "/Guards/Index?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Get<List<Guard>>(serviceUrl);
        }

        public async Task<APIResponse<Guard>> FindGuard(long phId, long guardId)
        {
            string urlAndParameters = "/Guards/Guard/{1}?phId={0}";

            // Placeholders are matched by number: phId 3 and guardId 12 give
            // '/Guards/Guard/12?phId=3'.
            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId, guardId).ToString();

            return await httpRequestHelper.Get<Guard>(serviceUrl);
        }

        public async Task<APIResponse<bool>> CreateGuard(long phId, Guard guard)
        {
            string urlAndParameters = "/Guards/Create?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, guard);
        }

        public async Task<APIResponse<bool>> EditGuard(long phId, Guard guard)
        {
            string urlAndParameters = "/Guards/Edit?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<bool>(serviceUrl, guard);
        }

        public async Task<APIResponse<bool>> ChangeGuards(long phId, long newGuardId, long currentGuardId)
        {
            // All three ids travel in the query string of a GET with no body, e.g. phId 3,
            // newGuardId 10 and currentGuardId 4 give
            // '/Guards/ChangeGuards?phId=3&newGuardId=10&currentGuardId=4'.
            string urlAndParameters = "/Guards/ChangeGuards?phId={0}&newGuardId={1}&currentGuardId={2}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId, newGuardId, currentGuardId).ToString();

            return await httpRequestHelper.Get<bool>(serviceUrl);
        }

        /// <summary>
        /// Returns the GuardRequest object that the service sends back, not a success flag.
        /// </summary>
        public async Task<APIResponse<GuardRequest>> CreateGuardRequest(long phId, GuardRequest guardRequest)
        {
            string urlAndParameters = "/Guards/CreateGuardRequest?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<GuardRequest>(serviceUrl, guardRequest);
        }

        /// <summary>
        /// The BinnaclePaginationQuery goes in the POST body, and the page of requests comes back
        /// wrapped in PagedResponse.
        /// </summary>
        public async Task<APIResponse<PagedResponse<GuardRequest>>> FindGuardRequests(long phId, BinnaclePaginationQuery param)
        {
            string urlAndParameters = "/Guards/GuardRequests?phId={0}";

            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId).ToString();

            return await httpRequestHelper.Post<PagedResponse<GuardRequest>>(serviceUrl, param);
        }

        public async Task<APIResponse<GuardRequest>> FindGuardRequest(long phId, Guid guardRequestId)
        {
            string urlAndParameters = "/Guards/GuardRequest/{1}?phId={0}";

            // The Guid fills {1} in the path in hyphenated form, after the phId argument {0}.
            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, phId, guardRequestId).ToString();

            return await httpRequestHelper.Get<GuardRequest>(serviceUrl);
        }

        public async Task<APIResponse<bool>> SetGuardRequestState(long phId, Guid guardRequestId, GuardRequestStates state, string URL)
        {
            // state is formatted by its enum name, so renaming a GuardRequestStates member changes
            // what is sent. URL is encoded, so a URL with its own '&' or '?' arrives whole.
            string urlAndParameters = "/Guards/SetGuardRequestState?authToken={0}&phId={1}&guardRequestId={2}&state={3}&URL={4}";

            // Here only URL goes through UrlEncode at call time. authToken was encoded when it was
            // set, and phId, the Guid and the enum name need no encoding.
            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, authToken, phId, guardRequestId, state, httpRequestHelper.UrlEncode(URL)).ToString();

            return await httpRequestHelper.Get<bool>(serviceUrl);
        }

        public async Task<APIResponse<string>> SetAWS(long phId, byte[] audioB)
        {
            // Audio is sent as Base64 text inside a JSON body; this grows the payload by about a
            // third, e.g. 3,000 bytes become 4,000 characters. A null array throws before any
            // request is made.
            // Every upload uses the same fixed name, so the service cannot tell uploads apart by
            // name.
            var file = new FileModel()
            {
                Name = "audioTest",
                Data = System.Convert.ToBase64String(audioB)
            };

            string urlAndParameters = "/Guards/SetAWS?authToken={0}&phId={1}";

            // Only the token and phId go in the query; the audio travels in the posted FileModel.
            string serviceUrl = new System.Text.StringBuilder().AppendFormat(urlAndParameters, authToken, phId).ToString();

            // The service's reply is read back as a string.
            return await httpRequestHelper.Post<string>(serviceUrl, file);
        }
    }
}
