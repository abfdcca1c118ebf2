/*
 * A project image that may come as an ImageUrl, as raw Image bytes, or both.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class ProjectImageResource : HalResource
    {
        public string Id { get; set; }
        public string ProjectId { get; set; }
        public string ImageUrl { get; set; }
        public byte[] Image { get; set; }
        public string Version { get; set; }
    }
}
