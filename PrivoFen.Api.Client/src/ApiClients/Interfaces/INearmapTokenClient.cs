/*
 * Declares a parameterless call that creates a token resource and returns it as a HAL response.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface INearmapTokenClient
    {
        Task<HalResponse<NearmapTokenResource>> CreateTokenAsync();
    }
}
