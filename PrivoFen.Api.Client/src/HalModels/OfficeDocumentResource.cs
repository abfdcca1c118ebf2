/*
 * A document attached to an office by OfficeId, referenced by Url with a description and a byte
 * array Version.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class OfficeDocumentResource : HalResource
    {
        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public byte[] Version { get; set; }
        public long OfficeId { get; set; }
        public string Url { get; set; }
        public string Description { get; set; }
    }
}
