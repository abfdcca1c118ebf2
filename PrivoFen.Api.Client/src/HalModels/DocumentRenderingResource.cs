/*
 * Models document renderings as a chain: a per-project list holds renderings, each rendering nests
 * the DocumentResource it came from, and that document nests its DocumentTemplateResource from the
 * template models.
 */
using Hali.Pcl;
using System;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels
{
    public class ProjectDocumentRenderingListResource : HalResource
    {
        public string Id { get; set; }
        public IList<DocumentRenderingResource> DocumentRenderings { get; set; }
    }

    /// <summary>
    /// Holds the file names (BlobName, FileName) for one rendering; Document may carry the full
    /// nested document beside the plain DocumentId.
    /// </summary>
    public class DocumentRenderingResource : HalResource
    {
        public string Id { get; set; }
        public string DocumentId { get; set; }
        public string BlobName { get; set; }
        public string FileName { get; set; }
        public long OrganizationId { get; set; }
        public bool IsGenerated { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public string Version { get; set; }
        public DocumentResource Document { get; set; }
    }

    /// <summary>
    /// TemplateId and Template both point at the template; Version is a string here, not a byte
    /// array as in the estimate models.
    /// </summary>
    public class DocumentResource : HalResource
    {
        public string Id { get; set; }
        public string TemplateId { get; set; }
        public string ProjectId { get; set; }
        public long OrganizationId { get; set; }
        public string Name { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public string Version { get; set; }
        public DocumentTemplateResource Template { get; set; }
    }
}
