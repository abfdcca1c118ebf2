/*
 * Changes to a sketch order: address, report type, owner, admin notes and an optional cost.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class UpdateSketchOrderDto
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Postcode { get; set; }
        public SketchReportTypeDto SketchReportType { get; set; }
        /// <summary>
        /// OwnerUserId is a plain int, so it is 0 when unset.
        /// </summary>
        public int OwnerUserId { get; set; }
        public string AdminNotes { get; set; }
        public double? Cost { get; set; }
    }
}
