/*
 * Fields for creating an estimate from a template. Each value type is nullable, so any of them may
 * stay unset.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class CreateEstimateDto
    {
        public string Name { get; set; }
        public string TemplateId { get; set; }
        public double? SubTotal { get; set; }
        public double? Taxes { get; set; }
        public double? GrandTotal { get; set; }
        public double? Discount { get; set; }
        public bool? IsChosen { get; set; }
    }
}
