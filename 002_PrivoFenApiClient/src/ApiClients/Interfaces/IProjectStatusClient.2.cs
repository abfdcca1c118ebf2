namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using PrivoFen.Api.Client.HalModels;

    /// <summary>
    /// Returns a plain list rather than a HAL response wrapper.
    /// </summary>
    public interface IProjectStatusClient
    {
        Task<IList<ProjectStatusResource>> GetProjectStatusesAsync();
    }
}
