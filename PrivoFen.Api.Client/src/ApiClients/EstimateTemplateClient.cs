/*
 * Wraps three estimate-template calls over the inherited HAL client: creating a template from an
 * estimate, listing an office's templates, and deleting a template by id. Creation passes its ids
 * through a query string from a builder made by the injected factory. The listing attaches a
 * ResourcePage to the returned page. Deletion returns the raw HttpResponseMessage rather than a
 * HAL response.
 */
using System.Net.Http;
using System.Threading.Tasks;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{

    /// <summary>
    /// Client implementation to request EstimateTemplate endpoints.
    /// </summary>
    public class EstimateTemplateClient : PrivoFenApiClient, IEstimateTemplateClient
    {
        /// <summary>
        /// A builder is taken from this factory at the start of each call that needs a query
        /// string.
        /// </summary>
        private readonly IQueryStringBuilderFactory _queryStringBuilderFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="EstimateTemplateClient"/> class.
        /// </summary>
        /// <param name="halClientFactory">Factory for creation privofen HAL clients.</param>
        /// <param name="queryStringBuilderFactory">Factory for creation query string builders.</param>
        public EstimateTemplateClient(IHalClientFactory halClientFactory, IQueryStringBuilderFactory queryStringBuilderFactory) : base(halClientFactory)
        {
            _queryStringBuilderFactory = queryStringBuilderFactory;
        }

        /// <inheritdoc />
        public Task<HalClient.HalResponse<EstimateTemplateResource>> CreateEstimateTemplateAsync(string projectId, string estimateId, CreateEstimateTemplateDto createEstimateTemplateDto)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            // The project and estimate ids are sent as query parameters in this order, not as path
            // segments, and the POST body carries only the DTO.
            queryStringParameters.AddParameter("projectid", projectId);
            queryStringParameters.AddParameter("estimateid", estimateId);

            return HalClient.PostAsync<EstimateTemplateResource>($"v1/estimatetemplates{queryStringParameters.Create()}", createEstimateTemplateDto);
        }

        /// <inheritdoc />
        public async Task<HalClient.HalResponse<PagedResource<EstimateTemplateResource>>> GetEstimateTemplateResourceAsync(long? officeId)
        {
            // With no office id, no request is sent and the task completes with a null response,
            // so callers must check for null as well as for a failed response.
            if (!officeId.HasValue)
            {
                return null;
            }

            HalClient.HalResponse<PagedResource<EstimateTemplateResource>> halResponseTemplate =
            await HalClient.GetAsync<PagedResource<EstimateTemplateResource>>($"v1/offices/{officeId}/estimatetemplates");

            // When the request produced no response or no resource, the ResourcePage step is
            // skipped and the response is returned unchanged.
            if (halResponseTemplate?.HalResource != null)
            {
                halResponseTemplate.HalResource.ResourcePage = new ResourcePage<EstimateTemplateResource>(halResponseTemplate.HalResource, "estimatetemplate");
            }

            return halResponseTemplate;
        }

        /// <inheritdoc />
        public Task<HttpResponseMessage> DeleteEstimateTemplateAsync(string estimateTemplateId) => HalClient.DeleteAsync($"v1/estimatetemplates/{estimateTemplateId}");
    }
}
