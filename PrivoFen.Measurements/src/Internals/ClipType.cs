/*
 * Names four polygon boolean operations, numbered 0 to 3 in declaration order.
 */
namespace PrivoFen.Measurements.Internals {
    internal enum ClipType : int {
        ctIntersection = 0,
        ctUnion,
        ctDifference,
        ctXor
    }
}
