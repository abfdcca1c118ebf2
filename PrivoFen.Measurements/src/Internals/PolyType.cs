/*
 * Marks a polygon as a subject or a clip input; ptSubject, at 0, is the default.
 */
namespace PrivoFen.Measurements.Internals
{
    internal enum PolyType
    {
        ptSubject,
        ptClip
    };
}
