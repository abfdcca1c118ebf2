/*
 * Declares user-centred reads keyed by an int user id, plus one organization lookup keyed by a
 * long id.
 */
using HalClient;
using PrivoFen.Api.Client.HalModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    public interface IUserProfileClient
    {
        /// <summary>
        /// Returns an OrganizationResource, not user profiles, whatever the method name suggests.
        /// </summary>
        Task<HalResponse<OrganizationResource>> GetUserProfilesByOrganizationId(long id);
        Task<HalResponse<UserProfileResource>> GetAsync(int id);
        /// <summary>
        /// The page number comes before the user id; filterItems and search are optional.
        /// </summary>
        Task<HalResponse<PagedResource<ProjectResource>>> GetProjectsByUserIdAsync(int pageNumber, int id, ICollection<KeyValuePair<string, string>> filterItems = null, string search = null);
        Task<HalResponse<PagedResource<OfficeResource>>> GetOfficesByUserIdAsync(int id);
        Task<HalResponse<PagedResource<OfficeDocumentResource>>> GetOfficeDocumentsByUserId(int id, int pageNumber);
        Task<HalResponse<UserRoleListResource>> GetRolesAsync(int userId);
    }
}
