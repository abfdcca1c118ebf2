/*
 * Implements user profile reads on the shared HAL client, building paths under v1/userprofiles
 * and, for roles, v2/userprofiles. Paged reads create a query builder per call and, when a
 * resource comes back, attach a ResourcePage named for the entry type. The roles read instead
 * copies the user id onto its result.
 */
using HalClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrivoFen.Api.Client.ApiClients.Interfaces;
using PrivoFen.Api.Client.Builders;
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.ApiClients
{
    public class UserProfileClient : PrivoFenApiClient, IUserProfileClient
    {
        private readonly IQueryStringBuilderFactory _queryStringBuilderFactory;

        public UserProfileClient(IHalClientFactory halClientFactory, IQueryStringBuilderFactory queryStringBuilderFactory)
            : base(halClientFactory)
        {
            _queryStringBuilderFactory = queryStringBuilderFactory;
        }

        public Task<HalResponse<OrganizationResource>> GetUserProfilesByOrganizationId(long id)
        {
            // Reads v1/organizations/{id} and returns an OrganizationResource; no user profile
            // path is involved.
            return HalClient.GetAsync<OrganizationResource>($"v1/organizations/{id}");
        }

        public async Task<HalResponse<UserProfileResource>> GetAsync(int id)
        {
            return await HalClient.GetAsync<UserProfileResource>($"v1/userprofiles/{id}");
        }

        public async Task<HalResponse<PagedResource<ProjectResource>>> GetProjectsByUserIdAsync(int pageNumber, int id, ICollection<KeyValuePair<string, string>> filterItems = null, string search = null)
        {
            var queryString = _queryStringBuilderFactory.Create();
            // The page parameter goes in first, then the filters in the collection's enumeration
            // order, then search.
            queryString.AddParameter("page", pageNumber.ToString());

            if (filterItems != null)
            {
                foreach (var item in filterItems)
                {
                    // Each pair is handed to AddParameter as is, so duplicate keys reach the
                    // builder as separate calls.
                    queryString.AddParameter(item.Key, item.Value);
                }
            }
                      
            // A null or empty search adds nothing. For page 2, a filter status=open and search
            // smith, the builder receives page=2, status=open and search=smith, in that order.
            if (!string.IsNullOrEmpty(search))
            {
                queryString.AddParameter("search", search);
            }

            var response = await HalClient.GetAsync<PagedResource<ProjectResource>>($"v1/userprofiles/{id}/projects{queryString.Create()}");

            if (response?.HalResource != null)
            {
                // The ResourcePage named "project" is attached only when a parsed resource came
                // back.
                response.HalResource.ResourcePage = new ResourcePage<ProjectResource>(response.HalResource, "project");
            }

            return response;
        }

        public async Task<HalResponse<PagedResource<OfficeResource>>> GetOfficesByUserIdAsync(int id)
        {
            // No page parameter is sent, so the server decides which page comes back.
            var response = await HalClient.GetAsync<PagedResource<OfficeResource>>($"v1/userprofiles/{id}/offices");
            if (response?.HalResource != null)
            {
                response.HalResource.ResourcePage = new ResourcePage<OfficeResource>(response.HalResource, "office");
            }

            return response;
        }

        public async Task<HalResponse<PagedResource<OfficeDocumentResource>>> GetOfficeDocumentsByUserId(int id, int pageNumber)
        {
            var queryString = _queryStringBuilderFactory.Create();
            queryString.AddParameter("page", pageNumber.ToString());
            var uri = $"v1/userprofiles/{id}/officedocuments{queryString.Create()}";
            var response = await HalClient.GetAsync<PagedResource<OfficeDocumentResource>>(uri);
            if (response?.HalResource != null)
            {
                // "officedocument" names the entries for this ResourcePage.
                response.HalResource.ResourcePage = new ResourcePage<OfficeDocumentResource>(response.HalResource, "officedocument");
            }

            return response;
        }

        public async Task<HalResponse<UserRoleListResource>> GetRolesAsync(int userId)
        {
            // Roles use the v2 path, while every other read in this class uses v1.
            var response = await HalClient.GetAsync<UserRoleListResource>($"v2/userprofiles/{userId}/roles");

            if (response?.HalResource != null)
            {
                // Copies the int userId onto the resource's Id, but only when a resource was
                // parsed.
                response.HalResource.Id = userId;
            }

            return response;
        }
    }
}
