/*
 * Names three corner join styles, square, round and miter; jtSquare is the default zero.
 */
namespace PrivoFen.Measurements.Internals
{
    internal enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    }
}
