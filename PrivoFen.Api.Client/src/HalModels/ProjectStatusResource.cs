/*
 * A project status as an integer id and a status string.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class ProjectStatusResource : HalResource
    {
        public int Id { get; set; }
        public string ProjectStatus { get; set; }
    }
}
