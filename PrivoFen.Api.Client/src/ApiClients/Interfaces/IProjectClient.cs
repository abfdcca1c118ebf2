using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;
using GeoJSON.Net;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    /// <summary>
    /// Project operations. Every Update call except the image uploads needs the version last read,
    /// quoted into If-Match, or the server may refuse it with 412.
    /// </summary>
    /// <remarks>
    /// Calls for projects, drawings, images, estimates, estimate items and documents, each
    /// returning the parsed HAL response or the raw HTTP message.
    /// </remarks>
    public interface IProjectClient
    {
        Task<HalResponse<ProjectResource>> GetProjectAsync(string id);
        Task<HalResponse<ProjectResource>> CreateProjectAsync(CreateProjectDto projectDto);
        /// <summary>
        /// The version string is passed alongside the id, so a caller must hold the project version
        /// it last read before updating.
        /// </summary>
        Task<HalResponse<ProjectResource>> UpdateProjectAsync(string projectId, string projectVersion, UpdateProjectDto projectDto);

        Task<HalResponse<ProjectDrawingResource>> GetProjectDrawingAsync(string projectId);
        Task<HalResponse<ProjectDrawingResource>> CreateProjectDrawingAsync(string projectId, ProjectDrawingDto projectDrawingDto);

        /// <summary>
        /// When forceSave is true, a 412 triggers one reread of the version and a repeat PUT that
        /// overwrites the newer server copy.
        /// forceSave defaults to false, so callers that omit it get the ordinary save behaviour.
        /// </summary>
        Task<HalResponse<ProjectDrawingResource>> UpdateProjectDrawingAsync(string projectId, string projectDrawingVersion, ProjectDrawingDto projectDrawingDto, bool forceSave = false);

        /// <summary>
        /// Only the image calls and document generation accept a cancellation token; the other
        /// calls cannot be cancelled by the caller.
        /// </summary>
        Task<HalResponse<ProjectImageResource>> GetProjectImageAsync(string projectId, CancellationToken ctsToken);
        Task<HalResponse<ProjectResource>> UpdateRoofImageAsync(string projectId, string projectVersion, RoofImageDto dto, CancellationToken ctsToken);
        Task<HalResponse<ProjectImageResource>> UpdateMeasurementsImageAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdatePitchImageForSketchReportAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdateAreaImageForSketchReportAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdatePinImageAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdatePinsImageForSketchReportAsync(string projectId, byte[] image, CancellationToken token);

        /// <summary>
        /// Both dimensions are nullable, so either bound may be left unset.
        /// Pass null for either bound to leave it unconstrained.
        /// </summary>
        Task<HalResponse<ProjectImageResource>> GetProjectImageThumbnailAsync(string projectId, int? maxHeight, int? maxWidth);

        /// <summary>
        /// Delete calls return the raw HttpResponseMessage, so the caller must read the status code
        /// itself.
        /// </summary>
        Task<HttpResponseMessage> DeleteProjectAsync(string projectId);
        Task<HttpResponseMessage> DeleteEstimateAsync(string projectId, string estimateId);
        Task<HttpResponseMessage> DeleteProjectDocumentAsync(string projectId, string projectDocumentId);

        /// <summary>
        /// Paged lists take a page number and return a PagedResource wrapper rather than a plain
        /// list.
        /// </summary>
        Task<HalResponse<PagedResource<EstimateResource>>> GetEstimates(string projectId, int pageNumber);
        Task<HalResponse<EstimateResource>> GetEstimateAsync(string projectId, string estimateId);
        Task<HalResponse<EstimateResource>> CreateEstimate(string projectId, CreateEstimateDto estimateDto);
        Task<HalResponse<EstimateResource>> UpdateEstimateAsync(string projectId, string estimateId, string estimateVersion, UpdateEstimateDto updateEstimateDto);

        Task<HalResponse<EstimateItemResource>> CreateEstimateItem(string projectId, string estimateId, CreateEstimateItemDto estimateItemDto);
        Task<HalResponse<EstimateTemplateResource>> CreateEstimateTemplate(string projectId, string estimateId, CreateEstimateTemplateDto estimateTemplateDto);
        Task<HalResponse<PagedResource<EstimateItemResource>>> GetEstimateItemsAsync(string projectId, string estimateId, int pageNumber);
        Task<HttpResponseMessage> DeleteEstimateItemAsync(string projectId, string estimateItemId);
        Task<HalResponse<EstimateItemResource>> UpdateEstimateItemAsync(string projectId, string estimateItemId, string estimateItemVersion, UpdateEstimateItemDto updateEstimateItemDto);
        Task<HalResponse<EstimateItemResource>> GetEstimateItemAsync(string projectId, string estimateItemId);

        /// <summary>
        /// Generation takes a DocumentCategory; None is value 0, so an unset category arrives as
        /// None.
        /// </summary>
        Task<HalResponse<ProjectDocumentResource>> GenerateProjectDocumentAsync(string projectId, DocumentCategory documentCategory, CancellationToken cancellationToken);
        Task<HalResponse<ProjectDocumentResource>> CreateProjectDocumentAsync(string projectId, ProjectDocumentDto projectDocumentDto);
        Task<HalResponse<ProjectDocumentResource>> GetProjectDocumentAsync(string projectId, string projectDocumentId);

        /// <summary>
        /// The returned list has its Id set to the project id.
        /// </summary>
        Task<HalResponse<ProjectDocumentRenderingListResource>> GetProjectDocumentRenderingsAsync(string projectId);
    }
}
