/*
 * Organization status values: None 0, then SneakPeak 1, Trial 2, Subscription 3.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum OrganizationStatus
    {
        None = 0,

        SneakPeak,

        Trial,

        Subscription
    }
}
