/*
 * Declares a lookup of the status resource for an app platform and version pair, both passed as
 * strings.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IAppVersionStatusClient
    {
        Task<HalResponse<AppVersionStatusResource>> GetAsync(string appPlatform, string appVersion);
    }
}
