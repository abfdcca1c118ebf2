/*
 * Builds GET requests under the "v1/offices/{officeId}" path for an office and its documents,
 * material categories, material items, color options, estimate templates, item search and document
 * template categories. Each paged call creates a builder from the injected factory and adds the
 * page number first, then any optional filters. The builder's output is appended straight to the
 * path. After awaiting, six of the seven paged calls attach a ResourcePage when a resource came
 * back, built from the returned page and a singular resource name; the per-category item listing
 * returns its page without one.
 */
using System.Threading.Tasks;
using HalClient;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{
    /// <summary>
    /// Client implementation to request Office endpoints.
    /// </summary>
    public class OfficeClient : PrivoFenApiClient, IOfficeClient
    {
        private readonly IQueryStringBuilderFactory _queryStringBuilderFactory;
        /// <summary>
        /// Every route in this class starts with this segment, giving "v1/offices/{officeId}/...".
        /// </summary>
        private const string OfficeUri = "offices";

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeClient"/> class.
        /// </summary>
        /// <param name="halClientFactory">Factory for creation privofen HAL clients.</param>
        /// <param name="queryStringBuilderFactory">Factory for creation query string builders.</param>
        public OfficeClient(IHalClientFactory halClientFactory, IQueryStringBuilderFactory queryStringBuilderFactory) : base(halClientFactory)
        {
            _queryStringBuilderFactory = queryStringBuilderFactory;
        }

        /// <inheritdoc />
        public Task<HalResponse<OfficeResource>> GetAsync(long officeId)
        {
            return HalClient.GetAsync<OfficeResource>($"v1/{OfficeUri}/{officeId}");
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<OfficeDocumentResource>>> GetOfficeDocuments(long officeId, int pageNumber)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            // The page parameter is always sent; for pageNumber 3 the builder receives the key
            // page with the value "3".
            queryStringParameters.AddParameter("page", pageNumber.ToString());
            HalResponse<PagedResource<OfficeDocumentResource>> halResponse = await HalClient.GetAsync<PagedResource<OfficeDocumentResource>>($"v1/{OfficeUri}/{officeId}/officedocuments{queryStringParameters.Create()}");
            // A null response or null resource is returned as it came back, with no ResourcePage
            // attached.
            if (halResponse?.HalResource != null)
            {
                halResponse.HalResource.ResourcePage = new ResourcePage<OfficeDocumentResource>(halResponse.HalResource, "officedocument");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<MaterialCategoryResource>>> GetOfficeMaterialCategoriesAsync(long officeId, int pageNumber, UnitType? unitType = null)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            // UnitType is added only when a value is given, using the enum member name from
            // ToString rather than its number. This key is cased UnitType, unlike the lowercase
            // keys used elsewhere here.
            if (unitType.HasValue)
            {
                queryStringParameters.AddParameter("UnitType", unitType.ToString());
            }

            HalResponse<PagedResource<MaterialCategoryResource>> halResponse = await HalClient.GetAsync<PagedResource<MaterialCategoryResource>>($"v1/{OfficeUri}/{officeId}/materialcategories{queryStringParameters.Create()}");
            if (halResponse?.HalResource != null)
            {
                halResponse.HalResource.ResourcePage = new ResourcePage<MaterialCategoryResource>(halResponse.HalResource, "materialcategory");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<MaterialItemResource>>> GetMaterialItemsForMaterialCategoryAsync(long officeId, string materialCategoryId, int pageNumber)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            // Unlike the other paged calls in this class, this one returns the awaited page
            // without attaching a ResourcePage.
            return await HalClient.GetAsync<PagedResource<MaterialItemResource>>($"v1/{OfficeUri}/{officeId}/materialcategories/{materialCategoryId}/materialitems{queryStringParameters.Create()}");
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<MaterialItemResource>>> GetMaterialItemsByOfficeIdAsync(long officeId, int pageNumber)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            HalResponse<PagedResource<MaterialItemResource>> halResponse = await HalClient.GetAsync<PagedResource<MaterialItemResource>>($"v1/{OfficeUri}/{officeId}/materialitems{queryStringParameters.Create()}");
            if (halResponse?.HalResource != null)
            {
                halResponse.HalResource.ResourcePage = new ResourcePage<MaterialItemResource>(halResponse.HalResource, "materialitem");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<ColorOptionResource>>> GetColorOptionsForMaterialItemAsync(string officeId, long materialItemId, int pageNumber = 1)
        {
            // Here officeId is a string and pageNumber defaults to 1, so a caller that omits the
            // page still sends page with the value "1".
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            HalResponse<PagedResource<ColorOptionResource>> halResponse = await HalClient.GetAsync<PagedResource<ColorOptionResource>>($"v1/{OfficeUri}/{officeId}/materialitems/{materialItemId}/coloroptions{queryStringParameters.Create()}");
            if (halResponse?.HalResource != null)
            {
                halResponse.HalResource.ResourcePage = new ResourcePage<ColorOptionResource>(halResponse.HalResource, "coloroption");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<EstimateTemplateResource>>> GetEstimateTemplatesAsync(long officeId, int pageNumber, string searchText = null)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            // A null or empty searchText adds no search parameter, and the request then carries
            // only the page.
            if (!string.IsNullOrEmpty(searchText))
            {
                queryStringParameters.AddParameter("search", searchText);
            }

            HalResponse<PagedResource<EstimateTemplateResource>> halResponse = await HalClient.GetAsync<PagedResource<EstimateTemplateResource>>($"v1/{OfficeUri}/{officeId}/estimatetemplates{queryStringParameters.Create()}");
            if (halResponse?.HalResource != null)
            {
                halResponse.HalResource.ResourcePage = new ResourcePage<EstimateTemplateResource>(halResponse.HalResource, "estimatetemplate");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public async Task<HalResponse<PagedResource<MaterialItemSearchResource>>> GetMaterialItemsSearchAsync(long? officeId, int pageNumber, string rootCategory = null,
                                                                                                              string searchText = null)
        {
            IQueryStringBuilder queryStringParameters = _queryStringBuilderFactory.Create();
            queryStringParameters.AddParameter("page", pageNumber.ToString());

            // Each optional filter is added only when non-empty, and always after page. For
            // example, rootCategory "Roofing" with no search text leaves the builder holding page
            // and then rootcategory.
            if (!string.IsNullOrEmpty(rootCategory))
            {
                queryStringParameters.AddParameter("rootcategory", rootCategory);
            }

            if (!string.IsNullOrEmpty(searchText))
            {
                queryStringParameters.AddParameter("search", searchText);
            }

            // officeId is nullable here. A null value interpolates as an empty string, leaving an
            // empty segment between "offices/" and "/searchmaterialitems".
            HalResponse<PagedResource<MaterialItemSearchResource>> halResponse = await HalClient.GetAsync<PagedResource<MaterialItemSearchResource>>(
                                                                                     $"v1/{OfficeUri}/{officeId}/searchmaterialitems{queryStringParameters.Create()}");
            if (halResponse?.HalResource != null)
            {
                halResponse.HalResource.ResourcePage = new ResourcePage<MaterialItemSearchResource>(halResponse.HalResource, "searchmaterialitem");
            }

            return halResponse;
        }

        /// <inheritdoc />
        public async Task<HalResponse<MaterialItemResource>> GetMaterialItemAsync(long officeId, long materialItemId)
        {
            return await HalClient.GetAsync<MaterialItemResource>($"v1/{OfficeUri}/{officeId}/materialitems/{materialItemId}");
        }

        /// <inheritdoc />
        public async Task<HalResponse<DocumentTemplateCategoryListResource>> GetDocumentTemplateCategoriesAsync(long officeId)
        {
            // No builder is used: the sortByPopularity flag is fixed in the literal path, and this
            // call takes no page number.
            HalResponse<DocumentTemplateCategoryListResource> halResponse =
            await HalClient.GetAsync<DocumentTemplateCategoryListResource>($"v1/{OfficeUri}/{officeId}/documenttemplatecategories?sortByPopularity=true");

            // The requested office id is copied into the returned resource's Id, so the category
            // list carries the office it was fetched for.
            if (halResponse.HalResource != null)
            {
                halResponse.HalResource.Id = officeId;
            }

            return halResponse;
        }
    }
}
