/*
 * A material category in a tree: ParentId names the parent by string id and ChildIds lists the
 * children. ChildIds starts as an empty list, so reading it needs no null check unless a caller
 * sets it to null. Waste and color switches sit beside a nullable WastePercentage, and OrderOnDoc
 * is nullable.
 */
using Hali.Pcl;
using System;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels
{
    public class MaterialCategoryResource : HalResource
    {
        public string Id { get; set; }
        public long? OfficeId { get; set; }
        public string ParentId { get; set; }
        public string Name { get; set; }
        public bool AllowSubItems { get; set; }
        public string Image { get; set; }
        public UnitType Unit { get; set; }
        public bool AllowWaste { get; set; }
        public bool AllowColor { get; set; }
        public double? WastePercentage { get; set; }
        public double? MeasurementId { get; set; }
        public bool IsCustom { get; set; }
        public bool? IsDeleted { get; set; }
        public int? OrderOnDoc { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public byte[] Version { get; set; }
        public IList<string> ChildIds { get; set; } = new List<string>();

    }
}
