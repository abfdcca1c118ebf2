/*
 * Declares estimate template calls: creating one from a project's estimate, deleting one by id,
 * and fetching a paged list that can be narrowed by office.
 */
using System.Net.Http;
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.Dtos;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IEstimateTemplateClient
    {
        Task<HalResponse<EstimateTemplateResource>> CreateEstimateTemplateAsync(string projectId, string estimateId, CreateEstimateTemplateDto createEstimateTemplateDto);
        /// <summary>
        /// Delete hands back the raw HTTP message, so callers check the status code themselves.
        /// </summary>
        Task<HttpResponseMessage> DeleteEstimateTemplateAsync(string estimateTemplateId);
        Task<HalResponse<PagedResource<EstimateTemplateResource>>> GetEstimateTemplateResourceAsync(long? officeId);
    }
}
