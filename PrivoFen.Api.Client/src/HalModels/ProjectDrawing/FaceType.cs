/*
 * Matches HalModels.FaceType numbering from Normal = 1, so zero names no member.
 */
namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
{
    public enum FaceType
    {
        Normal = 1,
        Dormer,
        Removed,
        TwoStory,
        TwoLayer,
        LowSlope
    }
}
