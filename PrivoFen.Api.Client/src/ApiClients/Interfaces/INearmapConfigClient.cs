/*
 * Declares a parameterless fetch of a configuration resource, returned as a HAL response.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface INearmapConfigClient
    {
        Task<HalResponse<NearmapConfigResource>> GetConfigAsync();
    }
}
