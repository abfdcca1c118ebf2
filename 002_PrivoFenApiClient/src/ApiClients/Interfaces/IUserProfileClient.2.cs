namespace PrivoFen.Api.Client.ApiClients.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using HalClient;
    using PrivoFen.Api.Client.HalModels;

    /// <summary>
    /// Keys differ in width here: organization ids are long, user ids are int.
    /// </summary>
    public interface IUserProfileClient
    {
        Task<HalResponse<OrganizationResource>> GetUserProfilesByOrganizationId(long id);

        Task<HalResponse<UserProfileResource>> GetAsync(int id);

        /// <summary>
        /// Filters and search are optional; null is the default for both.
        /// </summary>
        Task<HalResponse<PagedResource<ProjectResource>>> GetProjectsByUserIdAsync(
            int pageNumber,
            int id,
            ICollection<KeyValuePair<string, string>> filterItems = null,
            string search = null);

        Task<HalResponse<PagedResource<OfficeResource>>> GetOfficesByUserIdAsync(int id);

        Task<HalResponse<PagedResource<OfficeDocumentResource>>> GetOfficeDocumentsByUserId(
            int id, int pageNumber);

        Task<HalResponse<UserRoleListResource>> GetRolesAsync(int userId);
    }
}
