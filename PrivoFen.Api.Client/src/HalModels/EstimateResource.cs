/*
 * Holds one estimate of a project with nullable money totals and nullable IsActive and IsChosen
 * flags; a null stays distinct from zero or false.
 */
using Hali.Pcl;
using System;

namespace PrivoFen.Api.Client.HalModels
{
    public class EstimateResource : HalResource
    {
        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset? UpdatedAt { get; set; }
        public byte[] Version { get; set; }

        public string Name { get; set; }
        public string ProjectId { get; set; }
        public string TemplateId { get; set; }
        public double? SubTotal { get; set; }
        public double? Taxes { get; set; }
        public double? Discount { get; set; }
        public double? GrandTotal { get; set; }

        public bool? IsActive { get; set; }
        public bool? IsChosen { get; set; }
    }
}
