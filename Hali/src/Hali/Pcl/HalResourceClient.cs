/*
 * Binds a HalClient to one URI, as returned by HalLink.Follow, and forwards GET and PUT calls to
 * it. The header overloads reach the client's PUT that serializes a null body, so the request
 * carries the JSON text null, while the parameterless PutAsync sends an empty body instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using HalClient;

namespace Hali.Pcl
{
    public class HalResourceClient
    {
        private readonly HalClient _client;
        private readonly string _uri;

        public HalResourceClient(HalClient client, string uri)
        {
            _client = client;
            _uri = uri;
        }

        public Task<HalResponse<T>> GetAsync<T>() where T : HalResource
        {
            return _client.GetAsync<T>(_uri);
        }

        public Task<HalResponse<T>> PutAsync<T>() where T : HalResource
        {
            return _client.PutAsync<T>(_uri);
        }

        public Task<HalResponse<T>> PutAsync<T>(string headerKey, string headerValue) where T : HalResource
        {
            return _client.PutAsync<T>(_uri, new[]
            {
                new KeyValuePair<string, IEnumerable<string>>(headerKey, new [] { headerValue} )
            });
        }

        public Task<HalResponse<T>> PutAsync<T>(IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers) where T : HalResource
        {
            return _client.PutAsync<T>(_uri, headers);
        }
    }
}
