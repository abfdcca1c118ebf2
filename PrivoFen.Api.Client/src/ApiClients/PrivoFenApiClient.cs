/*
 * Base for the API clients: holds the injected factory and exposes a HalClient property that calls
 * the factory's Create on every read instead of caching a client.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.ApiClients
{
    public abstract class PrivoFenApiClient
    {
        private readonly IHalClientFactory _halClientFactory;
        protected IHalClient HalClient => _halClientFactory.Create();

        protected PrivoFenApiClient(IHalClientFactory halClientFactory)
        {
            _halClientFactory = halClientFactory;
        }
    }
}
