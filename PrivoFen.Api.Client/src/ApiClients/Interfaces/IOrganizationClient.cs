/*
 * Declares organization reads keyed by a long organization id: the organization, its paged
 * projects and offices, its features and its credits.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IOrganizationClient
    {
        /// <summary>
        /// filterItems holds key/value pairs and search is optional; both default to null.
        /// </summary>
        Task<HalResponse<PagedResource<ProjectResource>>> GetProjectsAsync(int pageNumber, long organizationId, ICollection<KeyValuePair<string, string>> filterItems = null, string search = null);
        Task<HalResponse<OrganizationResource>> GetAsync(long organizationId);
        Task<HalResponse<PagedResource<OfficeResource>>> GetOfficesAsync(int pageNumber, long organizationId);
        Task<HalResponse<OrganizationFeaturesResource>> GetFeaturesAsync(long organizationId);
        Task<HalResponse<OrganizationCreditResource>> GetCreditsAsync(long organizationId);
    }
}
