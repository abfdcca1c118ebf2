using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{

    /// <summary>
    /// Client implementation to request NearmapOrders endpoints.
    /// </summary>
    public class NearmapOrdersClient : PrivoFenApiClient, INearmapOrdersClient
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NearmapOrdersClient"/> class.
        /// </summary>
        /// <param name="halClientFactory">Factory for creation privofen HAL clients.</param>
        public NearmapOrdersClient(IHalClientFactory halClientFactory) : base(halClientFactory)
        {
        }

        /// <inheritdoc />
        public Task<HalResponse<NearmapOrderRepresentation>> CreateOrderAsync(NearmapOrderDto dto)
        {
            // The order DTO is sent as the POST body and the response is mapped to an order
            // representation, not a resource type.
            return HalClient
                .PostAsync<NearmapOrderRepresentation>("v1/nearmaporders", dto);
        }
    }
}
