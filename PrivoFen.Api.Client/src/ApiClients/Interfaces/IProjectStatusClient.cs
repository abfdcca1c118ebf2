/*
 * Declares one call returning project statuses as a plain list instead of a HAL response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IProjectStatusClient
    {
        Task<IList<ProjectStatusResource>> GetProjectStatusesAsync();
    }
}
