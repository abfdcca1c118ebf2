/*
 * Internal enum for two horizontal travel directions, right-to-left and left-to-right.
 */
namespace PrivoFen.Measurements.Internals
{
    internal enum Direction
    {
        dRightToLeft,
        dLeftToRight
    }
}
