/*
 * Declares a single read of an organization credit resource by its long id.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IOrganizationCreditClient
    {
        Task<HalResponse<OrganizationCreditResource>> GetAsync(long id);
    }
}
