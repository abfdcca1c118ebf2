/*
 * Same names and numbers as HalModels.EdgeSubType from 1, but a distinct type, so converting needs
 * a cast.
 */
namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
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
