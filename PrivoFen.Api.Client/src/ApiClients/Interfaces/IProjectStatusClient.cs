using System.Collections.Generic;
using System.Threading.Tasks;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IProjectStatusClient
    {
        /// <summary>
        /// Returns statuses from all pages, not just the first.
        /// </summary>
        Task<IList<ProjectStatusResource>> GetProjectStatusesAsync();
    }
}
