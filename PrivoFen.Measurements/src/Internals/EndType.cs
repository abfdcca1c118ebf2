/*
 * Lists how paths are ended: two closed forms and three open forms, butt, square and round.
 */
namespace PrivoFen.Measurements.Internals
{
    internal enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    }
}
