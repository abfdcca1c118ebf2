/*
 * Describes one color choice tied to a material item through MaterialItemId, with IsCustom and
 * IsHidden flags; EstimateItemResource embeds it as its ColorOptionResource.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class ColorOptionResource : HalResource
    {
        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public byte[] Version { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public long MaterialItemId { get; set; }
        public bool IsCustom { get; set; }
        public bool IsHidden { get; set; }
    }
}
