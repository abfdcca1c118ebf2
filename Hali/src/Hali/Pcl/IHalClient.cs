/*
 * Declares the request calls HalClient implements: GET, PUT and POST overloads that return a
 * HalResponse typed to the expected resource, and a DELETE that returns the raw HTTP response.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using HalClient;

namespace Hali.Pcl
{
    public interface IHalClient
    {
        Task<HalResponse<T>> GetAsync<T>(string resourceUri) where T : HalResource;

        Task<HalResponse<T>> GetAsync<T>(string resourceUri, CancellationToken ctsToken) where T : HalResource;

        Task<HalResponse<T>> PutAsync<T>(string resourceUri) where T : HalResource;

        Task<HalResponse<T>> PutAsync<T>(string resourceUri,
            IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers, object content = null) where T : HalResource;

        Task<HalResponse<T>> PutAsync<T>(string resourceUri,
            IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers, CancellationToken ctsToken, object content = null) where T : HalResource;

        /// <summary>
        /// In HalClient this wraps one header into the list-based overload and JSON-serializes
        /// content.
        /// </summary>
        Task<HalResponse<T>> PutAsync<T>(string resourceUri, string headerKey, string headerValue, object content,
            CancellationToken ctsToken = default(CancellationToken)) where T : HalResource;

        Task<HalResponse<T>> PostAsync<T>(string resourceUri, object content) where T : HalResource;

        Task<HalResponse<T>> PostAsync<T>(string resourceUri, object content, CancellationToken token)
            where T : HalResource;

        Task<HttpResponseMessage> DeleteAsync(string resourceUri);

        /// <summary>
        /// Unlike the other PUT overloads, content is sent as given without serialization, and in
        /// HalClient the returned response is already disposed.
        /// </summary>
        Task<HalResponse<T>> PutAsync<T>(string resourceUri,
            string headerKey, string headerValue, HttpContent content)
            where T : HalResource;
    }
}
