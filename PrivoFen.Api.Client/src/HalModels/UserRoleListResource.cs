/*
 * HAL resource holding an integer Id and a list of role resources.
 */
using System.Collections.Generic;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class UserRoleListResource : HalResource
    {
        public int Id { get; set; }
        public IList<UserRoleResource> Roles { get; set; }
    }
}
