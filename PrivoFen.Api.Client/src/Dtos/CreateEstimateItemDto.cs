/*
 * Fields for adding an item to an estimate: unit and item type, description, image, quantities,
 * costs, ordering, material and color ids, and visibility flags.
 */
using PrivoFen.Api.Client.HalModels;

namespace PrivoFen.Api.Client.Dtos
{
    public class CreateEstimateItemDto
    {
        /// <summary>
        /// UnitType and ItemType are value types from HalModels, wrapped as nullable.
        /// </summary>
        public UnitType? UnitType { get; set; }
        public ItemType? ItemType { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Image is a string here, not bytes as in the image DTOs.
        /// </summary>
        public string Image { get; set; }
        public double? Units { get; set; }
        public double? CoveragePerUnit { get; set; }
        public double? Total { get; set; }
        public double? Order { get; set; }
        public long? MaterialItemId { get; set; }
        public string ColorId { get; set; }
        public double? LaborCost { get; set; }
        public double? MaterialCost { get; set; }
        public string MaterialOrderDescription { get; set; }
        public bool? HideOnEstimate { get; set; }
        public bool? HideOnContract { get; set; }
        public bool? HideOnMaterialOrder { get; set; }
        public double? TotalPerUnit { get; set; }
    }
}
