/*
 * Fetches the status of one app platform and version. GetAsync fills a query-string builder from
 * the injected factory and sends a HAL GET through the inherited HalClient.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients {
    public class AppVersionStatusClient : PrivoFenApiClient, IAppVersionStatusClient {

        private readonly IQueryStringBuilderFactory _queryStringBuilderFactory;

        public AppVersionStatusClient(IHalClientFactory halClientFactory, IQueryStringBuilderFactory queryStringBuilderFactory) : base(halClientFactory) {
            _queryStringBuilderFactory = queryStringBuilderFactory;
        }

        public Task<HalResponse<AppVersionStatusResource>> GetAsync(string appPlatform, string appVersion) {
            // A builder per call keeps one request's parameters out of the next.
            var queryStringBuilder = _queryStringBuilderFactory.Create();
            queryStringBuilder.AddParameter("platform", appPlatform);
            queryStringBuilder.AddParameter("version", appVersion);
            // For ios and 2.1 the query holds platform=ios and version=2.1, joined by & after a
            // leading ?.
            return HalClient.GetAsync<AppVersionStatusResource>("v1/appversionstatuses" + queryStringBuilder.Create());
        }
    }
}
