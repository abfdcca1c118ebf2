/*
 * Document categories with None at 0; the rest count up, so SketchReport is 1.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum DocumentCategory
    {
        None = 0,
        SketchReport,
        Estimate,
        Contract,
        Checklist,
        MaterialOrder,
        SummaryReport,
        LaborReport
    }
}
