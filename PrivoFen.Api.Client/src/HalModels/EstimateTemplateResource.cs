/*
 * An estimate template scoped by nullable OrganizationId and OfficeId, with a nullable IsActive
 * flag and a byte array Version.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class EstimateTemplateResource : HalResource
    {
        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset? UpdateAt { get; set; }
        public byte[] Version { get; set; }
        public string Name { get; set; }
        public long? OrganizationId { get; set; }
        public bool? IsActive { get; set; }
        public long? OfficeId { get; set; }
    }
}
