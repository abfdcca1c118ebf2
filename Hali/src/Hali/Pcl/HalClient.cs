/*
 * Sends GET, PUT, POST and DELETE requests through a caller-supplied HttpClient and turns
 * successful responses into typed HAL resources. Parsing goes through a HalParser that holds this
 * client, so the links it parses can issue further requests. Most request methods share one path:
 * send, pass any send exception to the optional handler or rethrow it, return null when no
 * response arrived or the token was cancelled, then build a HalResponse. CreateHalResponseAsync
 * reads and parses the body only for success status codes, and DeleteAsync skips parsing
 * altogether.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using HalClient;
using Newtonsoft.Json.Linq;


namespace Hali.Pcl
{
    public class HalClient : IHalClient
    {
        /// <summary>
        /// When set, an exception thrown while sending is handed over with the request URI and not
        /// rethrown, so the calling method returns null instead.
        /// </summary>
        private Action<Exception,string> HttpClientExceptionHandler { get; }
        private readonly HalParser _halParser;
        private readonly HttpClient _httpClient;

        /// <summary>
        /// The HttpClient is only stored and never disposed here, so its lifetime stays with the
        /// caller; typeMap tells the parser which subtype to build for a given embedded name.
        /// </summary>
        public HalClient(HttpClient httpClient, IDictionary<string, Type> typeMap = null, Action<Exception,string> httpClientExceptionHandler = null)
        {
            // Set property or private implementations
            HttpClientExceptionHandler = httpClientExceptionHandler;
            _httpClient = httpClient;

            // Initialise HalParser
            _halParser = new HalParser(this, typeMap ?? new Dictionary<string, Type>());
        }

        public Task<HalResponse<T>> GetAsync<T>(string resourceUri) where T : HalResource
        {
            // A new CancellationToken can never be cancelled, so only a handled send failure makes
            // this overload return null.
            return GetAsync<T>(resourceUri, new CancellationToken());
        }

        public async Task<HalResponse<T>> GetAsync<T>(string resourceUri, CancellationToken ctsToken) where T : HalResource
        {
            HttpResponseMessage responseMessage = null;
            try
            {
                responseMessage = await _httpClient.GetAsync(resourceUri, ctsToken)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // With no handler, throw; rethrows the original exception with its stack trace;
                // with one, responseMessage stays null and the check below returns null.
                if (HttpClientExceptionHandler != null)
                    HttpClientExceptionHandler.Invoke(ex, resourceUri);
                else
                    throw;
            }

            // A response that completed just as the token was cancelled is discarded here as well.
            if (ctsToken.IsCancellationRequested || responseMessage == null)
                return null;

            return await CreateHalResponseAsync<T>(responseMessage);
        }

        private async Task<HalResponse<T>> CreateHalResponseAsync<T>(HttpResponseMessage responseMessage) where T : HalResource
        {
            var response = new HalResponse<T> { HttpResponseMessage = responseMessage };
            // For a non-success status such as 404 the body is left unread and HalResource stays
            // null, so callers must check HttpResponseMessage.
            if (!responseMessage.IsSuccessStatusCode)
            {
                return response;
            }

            var contentString = await responseMessage.Content.ReadAsStringAsync();
            // An empty body or a top-level JSON array makes JObject.Parse throw, and that
            // exception reaches the caller even when a handler is set, since it is outside the
            // try.
            var resourceToken = JObject.Parse(contentString);
            response.HalResource = _halParser.Parse<T>(resourceToken);
            
            return response;
        }

        public virtual async Task<HalResponse<T>> PutAsync<T>(string resourceUri) where T : HalResource
        {
            HttpResponseMessage responseMessage = null;
            try
            {
                // Sends a zero-length body with no extra headers and no token, which is why only a
                // null response is checked below.
                responseMessage = await _httpClient.PutAsync(resourceUri, new ByteArrayContent(new byte[0]))
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                if (HttpClientExceptionHandler != null)
                    HttpClientExceptionHandler.Invoke(ex, resourceUri);
                else
                    throw;
            }

            if (responseMessage == null)
                return null;

            return await CreateHalResponseAsync<T>(responseMessage);

        }

        public virtual Task<HalResponse<T>> PutAsync<T>(string resourceUri,
            IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers, object content = null) where T : HalResource
        {
            return PutAsync<T>(resourceUri, headers, new CancellationToken(), content);
        }

        public virtual async Task<HalResponse<T>> PutAsync<T>(string resourceUri, 
            IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers, CancellationToken ctsToken, object content = null)
            where T : HalResource
        {
            // JsonConvert.SerializeObject(null) yields the text null, so with no content this PUT
            // still sends a four-character JSON body.
            var requestMessage = new HttpRequestMessage(HttpMethod.Put, resourceUri) {
                Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json")
             };

            // Headers go on the request, not the content, so Headers.Add throws for content
            // headers such as Content-Type; a null headers sequence throws here before anything is
            // sent.
            foreach (var header in headers)
            {
                requestMessage.Headers.Add(header.Key, header.Value);
            }

            HttpResponseMessage responseMessage = null;
            try
            {
                responseMessage = await _httpClient.SendAsync(requestMessage, ctsToken);
            }
            catch (Exception ex)
            {
                if (HttpClientExceptionHandler != null)
                    HttpClientExceptionHandler.Invoke(ex, resourceUri);
                else
                    throw;
            }

            if (ctsToken.IsCancellationRequested || responseMessage == null)
                return null;

            return await CreateHalResponseAsync<T>(responseMessage);
        }

        public async Task<HalResponse<T>> PutAsync<T>(string resourceUri, string headerKey, string headerValue, object content, CancellationToken ctsToken = default(CancellationToken)) where T : HalResource
        {
            // Wraps the single header in a one-element list and reuses the list-based overload.
            return await PutAsync<T>(resourceUri, new KeyValuePair<string, IEnumerable<string>>[]
            {
                new KeyValuePair<string, IEnumerable<string>>(headerKey, new [] { headerValue} )
            }, ctsToken, content);
        }

        public virtual async Task<HalResponse<T>> PostAsync<T>(string resourceUri, object content) where T : HalResource
        {
            return await PostAsync<T>(resourceUri, content, new CancellationToken());
        }

        public virtual async Task<HalResponse<T>> PostAsync<T>(string resourceUri, object content, CancellationToken token) where T : HalResource
        {
            HttpResponseMessage responseMessage = null;
            // The using block disposes the request once the send finishes while the response is
            // kept for parsing; unlike the PUT overloads, null content means no body at all.
            using (var message = new HttpRequestMessage(HttpMethod.Post, resourceUri))
            {
                if (content != null)
                {
                    message.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json");
                }

                try
                {
                    responseMessage = await _httpClient.SendAsync(message, token);
                }
                catch (Exception ex)
                {
                    if (HttpClientExceptionHandler != null)
                        HttpClientExceptionHandler.Invoke(ex, resourceUri);
                    else
                        throw;
                }
            }

            if (token.IsCancellationRequested || responseMessage == null)
                return null;

            return await CreateHalResponseAsync<T>(responseMessage);
        }

        public virtual async Task<HttpResponseMessage> DeleteAsync(string resourceUri)
        {
            HttpResponseMessage responseMessage = null;
            try
            {
                // No token is passed and nothing is parsed; on a handled exception the caller gets
                // a null response.
                responseMessage = await _httpClient.DeleteAsync(resourceUri);
            }
            catch (Exception ex)
            {
                if (HttpClientExceptionHandler != null)
                    HttpClientExceptionHandler.Invoke(ex, resourceUri);
                else
                    throw;
            }


            return responseMessage;
        }

        public virtual async Task<HalResponse<T>> PutAsync<T>(string resourceUri, 
            string headerKey, string headerValue, HttpContent content)
            where T : HalResource
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Put, resourceUri);
            requestMessage.Content = content;
            requestMessage.Headers.Add(headerKey, headerValue);

            HttpResponseMessage responseMessage = null;
            try
            {
                responseMessage = await _httpClient.SendAsync(requestMessage);
            }
            catch (Exception ex)
            {
                if (HttpClientExceptionHandler != null)
                    HttpClientExceptionHandler.Invoke(ex, resourceUri);
                else
                    throw;
            }
            finally
            {
                // Disposing the request also disposes the caller's HttpContent, which is attached
                // as given without JSON serialization, whether or not the send succeeded.
                requestMessage.Dispose();
            }

            if (responseMessage == null)
                return null;

            var rsp = await CreateHalResponseAsync<T>(responseMessage);
            // The response is disposed after parsing, so the HttpResponseMessage in the returned
            // HalResponse still reports status and headers but its content can't be read again.
            responseMessage.Dispose();
            return rsp;
        }
    }
}
