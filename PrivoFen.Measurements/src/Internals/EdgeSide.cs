/*
 * Internal two-value enum for left and right; esLeft, listed first, is the default value.
 */
namespace PrivoFen.Measurements.Internals
{
    internal enum EdgeSide
    {
        esLeft,
        esRight
    }
}
