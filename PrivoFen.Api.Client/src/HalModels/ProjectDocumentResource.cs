/*
 * A document stored for a project, referenced by DocumentUrl with a name, category and byte array
 * Version.
 */
using System;
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class ProjectDocumentResource : HalResource
    {
        public string Id { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public byte[] Version { get; set; }
        public string ProjectId { get; set; }
        public string DocumentUrl { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
    }
}
