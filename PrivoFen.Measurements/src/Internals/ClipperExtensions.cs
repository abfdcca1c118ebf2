/*
 * Converts between Vertex sequences and Clipper IntPoint lists so that polygons can pass through
 * the clipping library and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.Measurements.Internals
{
    internal static class ClipperExtensions
    {
        public static List<IntPoint> ToIntPoints(this IEnumerable<Vertex> vertexes)
        {
            if (vertexes == null) throw new ArgumentNullException("vertexes");

            return vertexes.Select(vertex => new IntPoint(vertex.X, vertex.Y)).ToList();
        }

        public static IEnumerable<Vertex> ToVertex(this IEnumerable<IntPoint> intPoints)
        {
            // Unlike ToIntPoints this has no null check and is lazy; DormerFinder materializes the
            // result with ToArray.
            return intPoints.Select(point => new Vertex(point.X, point.Y));
        }

    }
}
