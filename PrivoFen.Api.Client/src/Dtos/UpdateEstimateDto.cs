/*
 * Fields for updating an estimate. It matches the create form without TemplateId, and every value
 * is nullable.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class UpdateEstimateDto
    {
        public string Name { get; set; }
        public double? SubTotal { get; set; }
        public double? Taxes { get; set; }
        public double? GrandTotal { get; set; }
        public double? Discount { get; set; }
        public bool? IsChosen { get; set; }
    }
}
