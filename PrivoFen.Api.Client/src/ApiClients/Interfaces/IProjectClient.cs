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
    public interface IProjectClient
    {
        Task<HalResponse<ProjectResource>> GetProjectAsync(string id);
        Task<HalResponse<ProjectResource>> CreateProjectAsync(CreateProjectDto projectDto);
        Task<HalResponse<ProjectResource>> UpdateProjectAsync(string projectId, string projectVersion, UpdateProjectDto projectDto);

        Task<HalResponse<ProjectDrawingResource>> GetProjectDrawingAsync(string projectId);
        Task<HalResponse<ProjectDrawingResource>> CreateProjectDrawingAsync(string projectId, ProjectDrawingDto projectDrawingDto);

        /// <summary>
        /// When forceSave is true, a 412 triggers one reread of the version and a repeat PUT that
        /// overwrites the newer server copy.
        /// </summary>
        Task<HalResponse<ProjectDrawingResource>> UpdateProjectDrawingAsync(string projectId, string projectDrawingVersion, ProjectDrawingDto projectDrawingDto, bool forceSave = false);

        Task<HalResponse<ProjectImageResource>> GetProjectImageAsync(string projectId, CancellationToken ctsToken);
        Task<HalResponse<ProjectResource>> UpdateRoofImageAsync(string projectId, string projectVersion, RoofImageDto dto, CancellationToken ctsToken);
        Task<HalResponse<ProjectImageResource>> UpdateMeasurementsImageAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdatePitchImageForSketchReportAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdateAreaImageForSketchReportAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdatePinImageAsync(string projectId, byte[] image, CancellationToken token);
        Task<HalResponse<ProjectImageResource>> UpdatePinsImageForSketchReportAsync(string projectId, byte[] image, CancellationToken token);

        /// <summary>
        /// Pass null for either bound to leave it unconstrained.
        /// </summary>
        Task<HalResponse<ProjectImageResource>> GetProjectImageThumbnailAsync(string projectId, int? maxHeight, int? maxWidth);

        Task<HttpResponseMessage> DeleteProjectAsync(string projectId);
        Task<HttpResponseMessage> DeleteEstimateAsync(string projectId, string estimateId);
        Task<HttpResponseMessage> DeleteProjectDocumentAsync(string projectId, string documentId);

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

        Task<HalResponse<ProjectDocumentResource>> GenerateProjectDocumentAsync(string projectId, DocumentCategory documentCategory, CancellationToken cancellationToken);
        Task<HalResponse<ProjectDocumentResource>> CreateProjectDocumentAsync(string projectId, ProjectDocumentDto projectDocumentDto);
        Task<HalResponse<ProjectDocumentResource>> GetProjectDocumentAsync(string projectId, string projectDocumentId);

        /// <summary>
        /// The returned list has its Id set to the project id.
        /// </summary>
        Task<HalResponse<ProjectDocumentRenderingListResource>> GetProjectDocumentRenderingsAsync(string projectId);
    }
}
