/*
 * One line item of an estimate: quantity fields (Units, CoveragePerUnit, Total), optional labor
 * and material costs, per-document hide flags and an embedded color option. It links to its
 * project, estimate and category by string id, and to a material item by a nullable long matching
 * the type of MaterialItemResource.Id.
 */
using Hali.Pcl;
using System;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels
{
    public class EstimateItemResource : HalResource
    {
        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public byte[] Version { get; set; }

        public string ProjectId { get; set; }
        /// <summary>
        /// UnitType and ItemType are nullable, so an item may leave either unset.
        /// </summary>
        public UnitType? UnitType { get; set; }
        public string CategoryId { get; set; }
        public ItemType? ItemType { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }

        public double Units { get; set; }
        public double CoveragePerUnit { get; set; }
        public double Total { get; set; }

        public long? MaterialItemId { get; set; }
        public string EstimateId { get; set; }

        public double? LaborCost { get; set; }
        public double? MaterialCost { get; set; }
        public string MaterialOrderDescription { get; set; }

        public bool HideOnEstimate { get; set; }
        public bool HideOnContract { get; set; }
        public bool HideOnMaterialOrder { get; set; }
        public bool HideOnLaborReport { get; set; }

        public double TotalPerUnit { get; set; }
        public double? SubItemMaterialCost { get; set; }

        /// <summary>
        /// A list of pairs rather than a dictionary, so it keeps order and does not stop the same
        /// rule name appearing twice.
        /// </summary>
        public IList<KeyValuePair<EstimateItemRuleName, bool>> Attributes { get; set; } // Collection of attributes that can be modified

        public ColorOptionResource ColorOptionResource { get; set; }
    }
}
