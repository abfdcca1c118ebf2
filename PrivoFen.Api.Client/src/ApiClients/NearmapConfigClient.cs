using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{

    /// <summary>
    /// Client implementation to request NearmapConfig endpoints.
    /// </summary>
    public class NearmapConfigClient : PrivoFenApiClient, INearmapConfigClient
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NearmapConfigClient"/> class.
        /// </summary>
        /// <param name="halClientFactory">Factory for creation privofen HAL clients.</param>
        public NearmapConfigClient(IHalClientFactory halClientFactory) : base(halClientFactory)
        {
        }

        /// <inheritdoc />
        public Task<HalResponse<NearmapConfigResource>> GetConfigAsync()
        {
            // The configuration endpoint takes no parameters, so every call reads the same
            // resource for the current credentials.
            return HalClient
                .GetAsync<NearmapConfigResource>("v1/nearmapconfig");
        }
    }
}
