using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{

    /// <summary>
    /// Client implementation to request NearmapToken endpoints.
    /// </summary>
    public class NearmapTokenClient : PrivoFenApiClient, INearmapTokenClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NearmapTokenClient"/> class.
        /// </summary>
        /// <param name="halClientFactory">Factory for creation privofen HAL clients.</param>
        public NearmapTokenClient(IHalClientFactory halClientFactory) : base(halClientFactory)
        {        }

        /// <inheritdoc />
        public Task<HalResponse<NearmapTokenResource>> CreateTokenAsync()
        {
            // An empty string is posted as the body because the token endpoint needs a POST but
            // takes no input.
            return HalClient
                .PostAsync<NearmapTokenResource>("v1/nearmaptokens", "");
        }
    }
}
