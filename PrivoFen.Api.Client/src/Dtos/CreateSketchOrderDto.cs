/*
 * Request body for a new sketch order: organization, address, notes, project name, report type,
 * and requester and owner.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class CreateSketchOrderDto
    {
        /// <summary>
        /// OrganizationId and both user ids are not nullable, so they are 0 when unset.
        /// </summary>
        public long OrganizationId { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Region { get; set; }
        public string Postcode { get; set; }
        public string Notes { get; set; }
        public string ProjectName { get; set; }
        public SketchReportTypeDto SketchReportType { get ;set; }
        public int RequesterUserId { get; set; }
        public int OwnerUserId { get; set; }
    }
}
