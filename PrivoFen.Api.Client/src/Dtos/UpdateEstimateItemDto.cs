/*
 * Changes to one estimate item: description, units, coverage, costs, order description, visibility
 * flags, total per unit and color.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class UpdateEstimateItemDto
    {
        public string Description { get; set; }
        public double? Units { get; set; }
        public double? CoveragePerUnit { get; set; }
        public double? LaborCost { get; set; }
        public double? MaterialCost { get; set; }
        public string MaterialOrderDescription { get; set; }
        public bool? HideOnEstimate { get; set; }
        public bool? HideOnContract { get; set; }
        public bool? HideOnMaterialOrder { get; set; }
        /// <summary>
        /// HideOnLaborReport is a plain bool, so it is false when unset, unlike the nullable hide
        /// flags.
        /// </summary>
        public bool HideOnLaborReport { get; set; }
        public double? TotalPerUnit { get; set; }
        public string ColorId { get; set; }
    }
}
