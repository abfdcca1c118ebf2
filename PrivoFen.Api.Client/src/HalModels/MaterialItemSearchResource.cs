/*
 * A material item search hit with category names, image and color option count; OfficeId is a
 * string here but a long on MaterialItemResource.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class MaterialItemSearchResource : HalResource
    {
        public string OfficeId { get; set; }
        public string RootCategoryName { get; set; }
        public string CategoryName { get; set; }
        public long Id { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public int ColorOptionsCount { get; set; }
    }
}
