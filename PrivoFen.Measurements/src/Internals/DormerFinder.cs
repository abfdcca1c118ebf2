/*
 * Finds where each dormer facet overlaps other roof facets in plan. FindDormersToFacets converts
 * every facet's distinct vertexes to Clipper points once. It then intersects each dormer with
 * every other facet through the single shared Clipper, which is cleared before each pair. Every
 * polygon in an intersection result becomes its own DormerFace, so one dormer–facet pair can yield
 * several.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.Measurements.Internals
{
    internal class DormerFinder
    {
        private readonly Clipper _clipper;

        public DormerFinder(Clipper clipper)
        {
            _clipper = clipper;
        }

        public IEnumerable<DormerFace> FindDormersToFacets(IList<Facet> roofFacets)
        {
            List<DormerFace> dormersToFaces = new List<DormerFace>();
            var dormers = roofFacets.Where(facet => facet.FacetTypes.Contains(FacetType.Dormer)).ToList();

            // With no dormers there is nothing to clip, so the empty list returns before any
            // conversion work.
            if (!dormers.Any()) return dormersToFaces;

            var roofFacetsClipper = new Dictionary<Facet, List<IntPoint>>();
            foreach (Facet facet in roofFacets)
            {
                var distinctVertexes = facet.GetDistinctVertexes();
                // Dictionary.Add throws if the same facet key appears twice, so roofFacets must
                // not repeat a facet under Facet's equality.
                roofFacetsClipper.Add(facet, distinctVertexes.ToIntPoints());
            }

            foreach (Facet dormer in dormers)
            {
                FindFacetsForDormer(dormersToFaces, dormer, roofFacetsClipper);
            }

            return dormersToFaces;
        }

        private void FindFacetsForDormer(ICollection<DormerFace> dormersToFaces, Facet dormer, IDictionary<Facet, List<IntPoint>> roofFacetsClipper)
        {
            List<IntPoint> dormerPoints = roofFacetsClipper[dormer];
            // A dormer is skipped only against itself, so it is also intersected with other
            // dormers.
            foreach (var entry in roofFacetsClipper.Where(x => x.Key != dormer))
            {
                var facetPoints = entry.Value;

                // Clear drops the previous pair's paths; without it, polygons from earlier
                // iterations would take part in this intersection.
                _clipper.Clear();
                _clipper.AddPath(facetPoints, PolyType.ptSubject, true);
                _clipper.AddPath(dormerPoints, PolyType.ptClip, true);

                var solution = new List<List<IntPoint>>();
                // Even-odd fill on both subject and clip; each solution entry is one separate
                // overlap polygon.
                _clipper.Execute(ClipType.ctIntersection, solution, PolyFillType.pftEvenOdd, PolyFillType.pftEvenOdd);

                //no intersection? then skip
                if (!solution.Any())
                    continue;

                // Each piece of the overlap is recorded, e.g. a dormer across both arms of a facet.
                foreach (var piece in solution)
                    dormersToFaces.Add(new DormerFace(dormer, entry.Key, piece.ToVertex().ToArray()));
            }
        }
    }
}
