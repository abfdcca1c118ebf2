/*
 * Requests an organization and its projects, offices, features and credits under
 * "v1/organizations/{organizationId}". The two paged calls build a query string from a
 * factory-created builder with page first. After awaiting, they attach a ResourcePage to the
 * returned page when a resource came back. The single-resource calls hand back the HAL client's
 * task directly, without awaiting it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{

    /// <summary>
    /// Client implementation to request Organization endpoints.
    /// </summary>
    public class OrganizationClient : PrivoFenApiClient, IOrganizationClient
    {
        private readonly IQueryStringBuilderFactory _queryStringBuilderFactory;
        private const string OrganizationUri = "organizations";

        /// <summary>
        /// Initializes a new instance of the <see cref="OrganizationClient"/> class.
        /// </summary>
        /// <param name="halClientFactory">Factory for creation privofen HAL clients.</param>
        /// <param name="queryStringBuilderFactory">Factory for creation query string builders.</param>
        public OrganizationClient(IHalClientFactory halClientFactory, IQueryStringBuilderFactory queryStringBuilderFactory) : base(halClientFactory)
        {
            _queryStringBuilderFactory = queryStringBuilderFactory;
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<ProjectResource>>> GetProjectsAsync(int pageNumber, long organizationId, ICollection<KeyValuePair<string, string>> filterItems = null, string search = null)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            // Parameters are added as page, then each filter pair in the collection's enumeration
            // order, then search. For example, page 2 with the filter status=open and the search
            // "roof" gives the builder page, status and search, in that order.
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            if (filterItems != null)
            {
                // Keys and values go to the builder exactly as given: this method removes neither
                // empty values nor duplicate keys. A null collection simply skips the loop.
                foreach (KeyValuePair<string, string> filterItem in filterItems)
                {
                    queryStringParameters.AddParameter(filterItem.Key, filterItem.Value);
                }
            }

            if (!string.IsNullOrEmpty(search))
            {
                queryStringParameters.AddParameter("search", search);
            }

            HalResponse<PagedResource<ProjectResource>> halResponse =
            await HalClient.GetAsync<PagedResource<ProjectResource>>($"v1/{OrganizationUri}/{organizationId}/projects{queryStringParameters.Create()}");

            // A null response or null resource is returned unchanged, without a ResourcePage.
            if (halResponse?.HalResource != null)
            {
                halResponse.HalResource.ResourcePage = new ResourcePage<ProjectResource>(halResponse.HalResource, "project");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public Task<HalResponse<OrganizationResource>> GetAsync(long organizationId)
        {
            // This method is not async; the task from the HAL client is returned as is rather than
            // awaited here.
            return HalClient.GetAsync<OrganizationResource>($"v1/{OrganizationUri}/{organizationId}");
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<OfficeResource>>> GetOfficesAsync(int pageNumber, long organizationId)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            HalResponse<PagedResource<OfficeResource>> halResponse =
            await HalClient.GetAsync<PagedResource<OfficeResource>>($"v1/{OrganizationUri}/{organizationId}/offices{queryStringParameters.Create()}");

            if (halResponse?.HalResource != null)
            {
                // The singular name "office" is passed along with the page, following the same
                // pattern as the projects listing above.
                halResponse.HalResource.ResourcePage = new ResourcePage<OfficeResource>(halResponse.HalResource, "office");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public Task<HalResponse<OrganizationFeaturesResource>> GetFeaturesAsync(long organizationId)
        {
            return HalClient.GetAsync<OrganizationFeaturesResource>($"v1/{OrganizationUri}/{organizationId}/features");
        }

        /// <inheritdoc />
        public Task<HalResponse<OrganizationCreditResource>> GetCreditsAsync(long organizationId)
        {
            // Uses the same credits route that OrganizationCreditClient builds from its own
            // constant.
            return HalClient.GetAsync<OrganizationCreditResource>($"v1/{OrganizationUri}/{organizationId}/credits");
        }
    }
}
