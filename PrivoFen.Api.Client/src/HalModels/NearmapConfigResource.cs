/*
 * Holds a purchase price as a decimal and two service URLs for imagery.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class NearmapConfigResource : HalResource
    {
        public decimal PurchasePrice { get; set; }
        public string AvailableImageryUrl { get; set; }
        public string TileProviderUrl { get; set; }
    }
}
