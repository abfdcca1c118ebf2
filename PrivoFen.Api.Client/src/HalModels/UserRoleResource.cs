/*
 * HAL resource for one role: an integer Id and its RoleName.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class UserRoleResource : HalResource
    {
        public int Id { get; set; }
        public string RoleName { get; set; }
    }
}
