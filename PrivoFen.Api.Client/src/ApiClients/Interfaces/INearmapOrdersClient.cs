/*
 * Declares order creation: a DTO goes in and the created order representation comes back inside a
 * HAL response.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface INearmapOrdersClient
    {
        Task<HalResponse<NearmapOrderRepresentation>> CreateOrderAsync(NearmapOrderDto dto);
    }
}
