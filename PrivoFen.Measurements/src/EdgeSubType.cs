/*
 * Names finer edge kinds; None comes first, so it is the default value zero.
 */
namespace PrivoFen.Measurements
{
    public enum EdgeSubType
    {
        None,
        IceWaterShield,
        RidgeVent,
        RakeEdge,
        EaveEdge,
        StepFlashing,
        ApronFlashing,
        Gutters,
        GutterToppers
    }
}
