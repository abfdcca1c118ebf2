/*
 * Classifies roof edges; Unknown is zero, the default, and Eave starts at one.
 */
namespace PrivoFen.Measurements
{
    public enum EdgeType
    {
        Unknown = 0,
        Eave = 1,
        Rake,
        Ridge,
        Hip,
        Valley,
        Step,
        Wall,
        PitchChange
    }
}
