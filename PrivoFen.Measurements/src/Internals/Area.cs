using System;
using System.Collections.Generic;

namespace PrivoFen.Measurements.Internals
{
    internal static class Area
    {
        /// <summary>
        /// The plan area of the outline (shoelace formula) raised to the slope of the pitch: a
        /// 6/12 pitch divides it by cos(atan(0.5)), 0.8944.
        /// </summary>
        public static double In3D(IList<Vertex> vertices, double pitch)
        {
            double twiceArea = 0;
            for (var i = 0; i < vertices.Count; i++)
            {
                var next = vertices[(i + 1) % vertices.Count];
                twiceArea += (double)vertices[i].X * next.Y - (double)next.X * vertices[i].Y;
            }

            return Math.Abs(twiceArea) / 2.0 / Math.Cos(Math.Atan(pitch / 12.0));
        }
    }
}
