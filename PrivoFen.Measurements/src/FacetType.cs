/*
 * Classifies roof facets with values one to six, so zero names no member.
 */
namespace PrivoFen.Measurements
{
    public enum FacetType
    {
        Normal = 1,
        Dormer = 2,
        Removed = 3,
        TwoStory = 4,
        TwoLayer = 5,
        LowSlope = 6
    }
}
