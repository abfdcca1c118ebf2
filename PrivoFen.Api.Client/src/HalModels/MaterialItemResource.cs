/*
 * A priced material item for an office. Labor, Material, Factor and Total are decimals, while
 * Coverage and the sub-item fields are doubles, so moving values between the two, or into the
 * double costs of EstimateItemResource, needs an explicit cast. ParentId is a nullable long, and
 * the HideFrom flags are plain bools that default to false.
 */
using PrivoFen.Api.Client;
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class MaterialItemResource : HalResource
    {
        public long Id { get; set; }
        public long OfficeId { get; set; }
        public string Description { get; set; }
        public decimal Labor { get; set; }
        public decimal Material { get; set; }
        public decimal Factor { get; set; }
        public decimal Total { get; set; }
        public DateTime UpdatedAt { get; set; }
        public double Coverage { get; set; }
        public long? ParentId { get; set; }
        public double? SubItemMaterialCost { get; set; }
        public double? SubItemsPerParent { get; set; }
        public bool IsDeleted { get; set; }
        public string CategoryId { get; set; }
        public bool HideFromApp { get; set; }
        public bool HideFromEstimate { get; set; }
        public bool HideFromContract { get; set; }
        public bool HideFromMaterialOrder { get; set; }

        public string MaterialOrderDescription { get; set; }
        public string Image { get; set; }
        public string ChargeCategory { get; set; }
        public string UnitDescription { get; set; }
        public double? CountPerParent { get; set; }
    }
}
