/*
 * Edge subtypes numbered from 1, so IceWaterShield is 1 and GutterToppers 8.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum EdgeSubType
    {
        IceWaterShield = 1,
        RidgeVent,
        RakeEdge,
        EaveEdge,
        StepFlashing,
        ApronFlashing,
        Gutters,
        GutterToppers
    }
}
