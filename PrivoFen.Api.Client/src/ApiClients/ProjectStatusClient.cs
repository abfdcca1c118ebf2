/*
 * Fetches project statuses by reading the first page from v1/projectstatuses, then letting the
 * paged resource walk the remaining pages, and returns the result as one list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{
    public class ProjectStatusClient : PrivoFenApiClient, IProjectStatusClient
    {
        /// <summary>
        /// Relative segment only; the method puts v1/ in front of it.
        /// </summary>
        private const string ProjectStatusesUri = "projectstatuses";

        public ProjectStatusClient(IHalClientFactory halClientFactory)
            : base(halClientFactory)
        {
        }

        public async Task<IList<ProjectStatusResource>> GetProjectStatusesAsync()
        {
            // This request returns only the first page; GetAllPagesAsync then collects the rest
            // under the name "projectstatus".
            var result = await HalClient.GetAsync<PagedResource<ProjectStatusResource>>("v1/" + ProjectStatusesUri);

            // Make sure to get all pages
            return await result.HalResource.GetAllPagesAsync("projectstatus");
        }
    }
}
