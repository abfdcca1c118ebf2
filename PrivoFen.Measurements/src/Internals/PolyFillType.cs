/*
 * Lists four polygon fill rules, even-odd, non-zero, positive and negative, numbered 0 to 3.
 */
namespace PrivoFen.Measurements.Internals
{
    internal enum PolyFillType
    {
        pftEvenOdd,
        pftNonZero,
        pftPositive,
        pftNegative
    };
}
