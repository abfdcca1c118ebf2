/*
 * Estimate item rule names, with None at 0 and CanDelete at 1.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum EstimateItemRuleName
    {
        None = 0,

        CanDelete
    }
}
