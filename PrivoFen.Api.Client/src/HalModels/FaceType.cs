/*
 * Face kinds starting at 1, so zero or default names no member.
 */
namespace PrivoFen.Api.Client.HalModels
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
