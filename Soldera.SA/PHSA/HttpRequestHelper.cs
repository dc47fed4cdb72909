using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Soldera.Models.Requests;

namespace Soldera.SA.PHSA
{
    /// <summary>
    /// Sends the service-access requests: JSON both ways, the reply body being the APIResponse
    /// envelope. A request that gets no answer or a non-success status comes back as an
    /// unsuccessful APIResponse with code RequestError, never as an exception.
    /// </summary>
    public class HttpRequestHelper
    {
        /// <summary>
        /// One client for all helpers, so sockets are reused.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        private string endPoint;

        /// <summary>
        /// Uses the replacement web API on this machine.
        /// </summary>
        public HttpRequestHelper() : this("http://127.0.0.1:5080")
        {
        }

        /// <summary>
        /// endPoint is joined with the relative urls given to Get and Post, e.g.
        /// "http://127.0.0.1:5080" and "/Pets/Pet/1?phId=1".
        /// </summary>
        public HttpRequestHelper(string endPoint)
        {
            this.endPoint = endPoint;
        }

        public string UrlEncode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        public async Task<APIResponse<T>> Get<T>(string url)
        {
            return await Send<T>(new HttpRequestMessage(HttpMethod.Get, endPoint + url));
        }

        public async Task<APIResponse<T>> Post<T>(string url, object body)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, endPoint + url);
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return await Send<T>(request);
        }

        private async Task<APIResponse<T>> Send<T>(HttpRequestMessage request)
        {
            try
            {
                using (var response = await client.SendAsync(request))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return Failed<T>("HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                    string json = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<APIResponse<T>>(json) ?? Failed<T>("Empty reply");
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is JsonException)
            {
                return Failed<T>(ex.Message);
            }
        }

        private static APIResponse<T> Failed<T>(string message)
        {
            return new APIResponse<T>(false, message, (int)APICodes.RequestError, default(T));
        }
    }
}
