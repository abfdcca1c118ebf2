/*
 * Declares office-scoped reads: the office itself, its documents, material categories and items,
 * estimate templates, color options and document template categories. Most list calls take a page
 * number and return a PagedResource, while single material items and the template category list
 * come back unpaged.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IOfficeClient
    {
        Task<HalResponse<OfficeResource>> GetAsync(long officeId);
        Task<HalResponse<PagedResource<OfficeDocumentResource>>> GetOfficeDocuments(long officeId, int pageNumber);
        Task<HalResponse<PagedResource<MaterialCategoryResource>>> GetOfficeMaterialCategoriesAsync(long officeId, int pageNumber, UnitType? unitType = null);
        Task<HalResponse<PagedResource<MaterialItemResource>>> GetMaterialItemsForMaterialCategoryAsync(long officeId, string materialCategoryId, int pageNumber);
        Task<HalResponse<PagedResource<EstimateTemplateResource>>> GetEstimateTemplatesAsync(long officeId, int pageNumber, string searchText = null);
        /// <summary>
        /// Unlike the other calls, officeId is nullable here, and both rootCategory and search
        /// default to null.
        /// </summary>
        Task<HalResponse<PagedResource<MaterialItemSearchResource>>> GetMaterialItemsSearchAsync(long? officeId, int pageNumber, string rootCategory = null, string search = null);
        Task<HalResponse<PagedResource<MaterialItemResource>>> GetMaterialItemsByOfficeIdAsync(long officeId, int pageNumber);
        /// <summary>
        /// Takes officeId as a string rather than a long, and pageNumber defaults to 1.
        /// </summary>
        Task<HalResponse<PagedResource<ColorOptionResource>>> GetColorOptionsForMaterialItemAsync(string officeId, long materialItemId, int pageNumber = 1);
        Task<HalResponse<MaterialItemResource>> GetMaterialItemAsync(long officeId, long materialItemId);


        Task<HalResponse<DocumentTemplateCategoryListResource>> GetDocumentTemplateCategoriesAsync (long officeId);
    }
}
