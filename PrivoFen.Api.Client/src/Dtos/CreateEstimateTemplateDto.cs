/*
 * Names a new estimate template, optionally under organization and office ids.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class CreateEstimateTemplateDto
    {
        public string Name { get; set; }
        public long? OrganizationId { get; set; }
        public long? OfficeId { get; set; }
    }
}
