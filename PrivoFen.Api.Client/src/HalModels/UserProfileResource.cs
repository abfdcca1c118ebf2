/*
 * HAL user profile: id, name, optional organization id, an active flag and permission to edit
 * estimate items.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class UserProfileResource : HalResource
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public long? OrganizationId { get; set; }
        public bool Active { get; set; }
        public bool AllowedToEditEstimateItems { get; set; }
    }
}
