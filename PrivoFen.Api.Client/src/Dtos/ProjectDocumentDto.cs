/*
 * One project document: string ids for itself and its project, a URL, a name and a category.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class ProjectDocumentDto
    {
        public string Id { get; set; }
        public string ProjectId { get; set; }
        public string DocumentUrl { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
    }
}
