/*
 * Immutable record that pairs a dormer facet with another facet it overlaps in plan, along with
 * one polygon of that overlap.
 */
using System.Collections.Generic;

namespace PrivoFen.Measurements.Internals
{
    internal class DormerFace
    {
        public Facet Dormer { get; }
        public Facet Facet { get; }
        public IList<Vertex> Intersection { get; }

        public DormerFace(Facet dormer, Facet facet, IList<Vertex> intersection)
        {
            Dormer = dormer;
            Facet = facet;
            Intersection = intersection;
        }
    }
}
