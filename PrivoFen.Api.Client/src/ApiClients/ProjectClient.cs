/*
 * Implements project operations as thin wrappers that build a path under v1/projects and forward
 * it to a HAL client taken from the base class. Query strings come from a builder created inside
 * each method. Writes that need concurrency control send the caller's version, quoted, in
 * If-Match. Several list reads attach a ResourcePage after the response arrives.
 * UpdateProjectDrawingAsync holds the only retry path: when asked to force the save, it rereads
 * the drawing version after a 412.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;
using HalClient;
using GeoJSON.Net;

namespace PrivoFen.Api.Client.ApiClients
{
    public class ProjectClient : PrivoFenApiClient, IProjectClient
    {
        /// <summary>
        /// Asked for a new builder at the start of each method that needs a query string, rather
        /// than one builder being kept in a field and shared between calls.
        /// </summary>
        private readonly IQueryStringBuilderFactory _queryStringBuilderFactory;

        public ProjectClient(IHalClientFactory halClientFactory, IQueryStringBuilderFactory queryStringBuilderFactory)
            : base(halClientFactory)
        {
            _queryStringBuilderFactory = queryStringBuilderFactory;
        }

        public async Task<HalResponse<ProjectResource>> GetProjectAsync(string id)
        {
            // The id is interpolated into the path as given; nothing here escapes it.
            return await HalClient.GetAsync<ProjectResource>($"v1/projects/{id}");
        }

        public async Task<HalResponse<ProjectResource>> CreateProjectAsync(CreateProjectDto projectDto)
        {
            return await HalClient.PostAsync<ProjectResource>("v1/projects", projectDto);
        }

        public async Task<HalResponse<ProjectResource>> UpdateProjectAsync(string projectId, string projectVersion, UpdateProjectDto projectDto)
        {
            // The version is wrapped in double quotes to form the entity tag for If-Match; for
            // version 5 the header value is "5", quotes included.
            return await HalClient.PutAsync<ProjectResource>($"v1/projects/{projectId}", "If-Match", $"\"{projectVersion}\"", projectDto);
        }

        /// <summary>
        /// Returns the HAL client's task directly instead of awaiting it, so an exception thrown
        /// while getting HalClient surfaces at the call itself rather than inside the returned
        /// task.
        /// </summary>
        public Task<HalResponse<ProjectDrawingResource>> GetProjectDrawingAsync(string projectId)
        {
            return HalClient.GetAsync<ProjectDrawingResource>($"v1/projects/{projectId}/projectdrawing");
        }

        public Task<HalResponse<ProjectDrawingResource>> CreateProjectDrawingAsync(string projectId, ProjectDrawingDto projectDrawingDto)
        {
            return HalClient.PostAsync<ProjectDrawingResource>($"v1/projects/{projectId}/projectdrawing", projectDrawingDto);
        }

        public async Task<HalResponse<ProjectDrawingResource>> UpdateProjectDrawingAsync(string projectId, string projectDrawingVersion, ProjectDrawingDto projectDrawingDto, bool forceSave = false)
        {
            // The first attempt uses the caller's version as given.
            var projectDrawingResponse = await PutProjectDrawingAsync(projectId, projectDrawingVersion, projectDrawingDto);
            // A retry happens only when the PUT produced a response, its status is 412 and
            // forceSave is true; any other status, or forceSave false, returns the first response
            // unchanged.
            if (projectDrawingResponse?.HttpResponseMessage.StatusCode == HttpStatusCode.PreconditionFailed && forceSave)
            {
                // Rereads the drawing to learn the server's current version.
                var resource = await HalClient.GetAsync<ProjectDrawingResource>($"v1/projects/{projectId}/projectdrawing");
                // Either the response or its resource may be null; both cases leave version null.
                var version = resource?.HalResource?.Version;

                // With a fresh version the same DTO is PUT again, replacing the newer server copy;
                // without one, the original 412 response goes back. For example, a caller sends
                // version 3 while the server holds 4: the first PUT returns 412, the GET yields 4,
                // and the repeat PUT sends "4". A second 412 is returned as is, with no further
                // retry.
                return version != null ? await PutProjectDrawingAsync(projectId, version, projectDrawingDto) : projectDrawingResponse;
            }

            return projectDrawingResponse;
        }

        /// <summary>
        /// Shared by the first attempt and the retry, so both use the same path and the same quoted
        /// If-Match format.
        /// </summary>
        private Task<HalResponse<ProjectDrawingResource>> PutProjectDrawingAsync(string projectId, string projectDrawingVersion, ProjectDrawingDto projectDrawingDto)
        {
            return HalClient.PutAsync<ProjectDrawingResource>($"v1/projects/{projectId}/projectdrawing", "If-Match", $"\"{projectDrawingVersion}\"", projectDrawingDto);
        }

        public async Task<HalResponse<ProjectImageResource>> GetProjectImageAsync(string projectId, CancellationToken ctsToken)
        {
            return await HalClient.GetAsync<ProjectImageResource>($"v1/projects/{projectId}/projectimage", ctsToken);
        }

        /// <summary>
        /// Unlike the other image uploads, this one is a PUT guarded by the project version, and it
        /// returns the updated project rather than an image resource.
        /// </summary>
        public Task<HalResponse<ProjectResource>> UpdateRoofImageAsync(string projectId, string projectVersion, RoofImageDto dto, CancellationToken ctsToken)
        {
            return HalClient.PutAsync<ProjectResource>($"v1/projects/{projectId}/roofimage", "If-Match", $"\"{projectVersion}\"", dto, ctsToken);
        }

        public async Task<HalResponse<ProjectImageResource>> UpdateMeasurementsImageAsync(string projectId, byte[] image, System.Threading.CancellationToken token)
        {
            // Each image upload wraps the bytes in its own DTO type and POSTs them to a separate
            // endpoint, with no If-Match, passing the token through for cancellation.
            var dto = new MeasurementImageDto { Image = image };
            return await HalClient.PostAsync<ProjectImageResource>($"v1/projects/{projectId}/measurementsimage", dto, token);
        }

        public async Task<HalResponse<ProjectImageResource>> UpdatePitchImageForSketchReportAsync(string projectId, byte[] image, System.Threading.CancellationToken token)
        {
            var dto = new PitchImageDto { Image = image };
            return await HalClient.PostAsync<ProjectImageResource>($"v1/projects/{projectId}/pitchimage", dto, token);
        }

        public async Task<HalResponse<ProjectImageResource>> UpdateAreaImageForSketchReportAsync(string projectId, byte[] image, System.Threading.CancellationToken token)
        {
            var dto = new AreaImageDto { Image = image };
            return await HalClient.PostAsync<ProjectImageResource>($"v1/projects/{projectId}/areaimage", dto, token);
        }

        public async Task<HalResponse<ProjectImageResource>> UpdatePinImageAsync(string projectId, byte[] image, CancellationToken token)
        {
            var dto = new PinImageDto { Image = image };
            return await HalClient.PostAsync<ProjectImageResource>($"v1/projects/{projectId}/pinimage", dto, token);
        }

        public async Task<HalResponse<ProjectImageResource>> UpdatePinsImageForSketchReportAsync(string projectId, byte[] image, System.Threading.CancellationToken token)
        {
            var dto = new PinsImageDto { Image = image };
            // The endpoint differs from the single-pin one: this method posts to
            // sketchreportpinsimage, while UpdatePinImageAsync uses pinimage.
            return await HalClient.PostAsync<ProjectImageResource>($"v1/projects/{projectId}/sketchreportpinsimage", dto, token);
        }

        public async Task<HalResponse<ProjectImageResource>> GetProjectImageThumbnailAsync(string projectId, int? maxHeight, int? maxWidth)
        {
            var queryString = _queryStringBuilderFactory.Create();
            // Each bound is added only when set. With maxHeight 200 and maxWidth null the query
            // carries maxHeight=200 alone; with both null the builder gets no parameters.
            if (maxHeight.HasValue)
                queryString.AddParameter("maxHeight", maxHeight.Value.ToString());
            if (maxWidth.HasValue)
                queryString.AddParameter("maxWidth", maxWidth.Value.ToString());

            // The builder's output is appended straight after the path, with no separator added
            // here.
            return await HalClient.GetAsync<ProjectImageResource>($"v1/projects/{projectId}/projectimagethumbnail{queryString.Create()}");
        }

        public Task<HttpResponseMessage> DeleteProjectAsync(string projectId)
        {
            // The deletes return the raw HttpResponseMessage without HAL parsing, leaving the
            // status checks to the caller.
            return HalClient.DeleteAsync($"v1/projects/{projectId}");
        }

        public Task<HttpResponseMessage> DeleteEstimateAsync(string projectId, string estimateId)
        {
            return HalClient.DeleteAsync($"v1/projects/{projectId}/estimates/{estimateId}");
        }

        public Task<HttpResponseMessage> DeleteProjectDocumentAsync(string projectId, string projectDocumentId)
        {
            return HalClient.DeleteAsync($"v1/projects/{projectId}/projectdocuments/{projectDocumentId}");
        }

        public async Task<HalResponse<PagedResource<EstimateResource>>> GetEstimates(string projectId, int pageNumber)
        {
            var queryString = _queryStringBuilderFactory.Create();
            // pageNumber goes out as its decimal string, for example page=2.
            queryString.AddParameter("page", pageNumber.ToString());
            var response = await HalClient.GetAsync<PagedResource<EstimateResource>>($"v1/projects/{projectId}/estimates{queryString.Create()}");

            // A ResourcePage is built only when a parsed resource arrived; a null response or a
            // null resource is returned unchanged.
            if (response?.HalResource != null)
            {
                // The paged resource is wrapped in a ResourcePage named "estimate"; the other
                // clients pass their own names, such as "project" and "office".
                response.HalResource.ResourcePage = new ResourcePage<EstimateResource>(response.HalResource, "estimate");
            }

            return response;
        }

        public async Task<HalResponse<EstimateResource>> GetEstimateAsync(string projectId, string estimateId)
        {
            return await HalClient.GetAsync<EstimateResource>($"v1/projects/{projectId}/estimates/{estimateId}");
        }


        public async Task<HalResponse<EstimateResource>> CreateEstimate(string projectId, CreateEstimateDto estimateDto)
        {
            return await HalClient.PostAsync<EstimateResource>($"v1/projects/{projectId}/estimates", estimateDto);
        }

        public async Task<HalResponse<EstimateResource>> UpdateEstimateAsync(string projectId, string estimateId, string estimateVersion, UpdateEstimateDto updateEstimateDto)
        {
            return await HalClient.PutAsync<EstimateResource>($"v1/projects/{projectId}/estimates/{estimateId}", "If-Match", $"\"{estimateVersion}\"", updateEstimateDto);
        }

        public async Task<HalResponse<EstimateItemResource>> CreateEstimateItem(string projectId, string estimateId, CreateEstimateItemDto estimateItemDto)
        {
            // Items are created under the estimate's path.
            return await HalClient.PostAsync<EstimateItemResource>($"v1/projects/{projectId}/estimates/{estimateId}/estimateitems", estimateItemDto);
        }

        public async Task<HalResponse<EstimateTemplateResource>> CreateEstimateTemplate(string projectId, string estimateId, CreateEstimateTemplateDto estimateTemplateDto)
        {
            return await HalClient.PostAsync<EstimateTemplateResource>($"v1/projects/{projectId}/estimates/{estimateId}/estimatetemplate", estimateTemplateDto);
        }

        /// <summary>
        /// Unlike GetEstimates, this method attaches no ResourcePage.
        /// </summary>
        public async Task<HalResponse<PagedResource<EstimateItemResource>>> GetEstimateItemsAsync(string projectId, string estimateId, int pageNumber)
        {
            var queryString = _queryStringBuilderFactory.Create();
            queryString.AddParameter("page", pageNumber.ToString());
            return await HalClient.GetAsync<PagedResource<EstimateItemResource>>($"v1/projects/{projectId}/estimates/{estimateId}/estimateitems{queryString.Create()}");
        }

        public Task<HttpResponseMessage> DeleteEstimateItemAsync(string projectId, string estimateItemId)
        {
            // Delete, update and get address an item under the project alone, without the estimate
            // id that creation needs.
            return HalClient.DeleteAsync($"v1/projects/{projectId}/estimateitems/{estimateItemId}");
        }

        public Task<HalResponse<EstimateItemResource>> UpdateEstimateItemAsync(string projectId, string estimateItemId, string estimateItemVersion, UpdateEstimateItemDto updateEstimateItemDto)
        {
            // Same quoted If-Match scheme as the other versioned updates, applied here to the
            // estimate item version.
            return HalClient.PutAsync<EstimateItemResource>($"v1/projects/{projectId}/estimateitems/{estimateItemId}", "If-Match", $"\"{estimateItemVersion}\"", updateEstimateItemDto);
        }

        public Task<HalResponse<EstimateItemResource>> GetEstimateItemAsync(string projectId, string estimateItemId)
        {
            return HalClient.GetAsync<EstimateItemResource>($"v1/projects/{projectId}/estimateitems/{estimateItemId}");
        }

        public Task<HalResponse<ProjectDocumentResource>> GenerateProjectDocumentAsync(string projectId, DocumentCategory documentCategory, CancellationToken cancellationToken)
        {
            var queryString = _queryStringBuilderFactory.Create();
            // DocumentCategory is sent as its enum member name via ToString, so renaming a member
            // changes the value the server receives.
            queryString.AddParameter("documentCategory", documentCategory.ToString());
            // The POST carries a null body; apart from the project id, the category in the query
            // string is the only input.
            return HalClient.PostAsync<ProjectDocumentResource>($"v1/projects/{projectId}/projectdocuments{queryString.Create()}", null, cancellationToken);
        }

        public Task<HalResponse<ProjectDocumentResource>> CreateProjectDocumentAsync(string projectId, ProjectDocumentDto projectDocumentDto)
        {
            return HalClient.PostAsync<ProjectDocumentResource>($"v1/projects/{projectId}/projectdocuments", projectDocumentDto);
        }

        public Task<HalResponse<ProjectDocumentResource>> GetProjectDocumentAsync(string projectId, string projectDocumentId)
        {
            return HalClient.GetAsync<ProjectDocumentResource>($"v1/projects/{projectId}/projectdocuments/{projectDocumentId}");
        }

        public async Task<HalResponse<ProjectDocumentRenderingListResource>> GetProjectDocumentRenderingsAsync(string projectId)
        {
            // The renderings endpoint sits under a v2.1 segment inside the v1 project path.
            var response = await HalClient.GetAsync<ProjectDocumentRenderingListResource>($"v1/projects/{projectId}/v2.1/documentrenderings");
            if (response.HalResource != null)
            {
                // Copies the projectId argument onto the resource's Id.
                response.HalResource.Id = projectId;
            }

            return response;
        }
    }
}
