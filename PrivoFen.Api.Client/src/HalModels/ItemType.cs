/*
 * Item kinds; 4 is skipped, so Shingle is 5 and TwoStoryCharge 7.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum ItemType
    {
        Regular = 0,
        Discount = 1,
        SubItem,
        Markup,
        Shingle = 5,
        SteepCharge,
        TwoStoryCharge
    }
}
