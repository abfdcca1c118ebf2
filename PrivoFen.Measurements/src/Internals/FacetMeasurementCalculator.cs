/*
 * Computes each facet's sloped area less the sloped area of the dormer overlaps lying on it.
 * Overlaps are found once for the whole facet list. Each facet's 3D area at its own pitch then has
 * its overlaps subtracted, clamped at zero. Facets marked Removed are still measured and still
 * take part in the dormer search, but they are left out of the returned sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.Measurements.Internals
{
    internal class FacetMeasurementCalculator : IFacetMeasurementCalculator
    {
        private readonly DormerFinder _dormerFinder;

        public FacetMeasurementCalculator(DormerFinder dormerFinder)
        {
            _dormerFinder = dormerFinder;
        }

        public IEnumerable<Measurement<Facet>> Calculate(IList<Facet> facets)
        {
            var measurements = new List<Measurement<Facet>>();
            var dormers = _dormerFinder.FindDormersToFacets(facets).ToArray();

            foreach (var facet in facets)
            {
                Calculate(measurements, facet, dormers);
            }

            var givableMeasurements = measurements.Where(facet => !facet.Item.FacetTypes.Contains(FacetType.Removed));
            return givableMeasurements;
        }

        private static void Calculate(ICollection<Measurement<Facet>> measurements, Facet facet, IEnumerable<DormerFace> dormers)
        {
            var measurement = new Measurement<Facet>
            {
                Item = facet,
            };
            IList<Vertex> distinctVertices = facet.GetDistinctVertexes();
            double area = Area.In3D(distinctVertices, facet.Pitch);

            var intersections = dormers.Where(x => x.Facet == facet);
            // Overlaps are sized with the host facet's pitch, not the dormer's; for example, area
            // 120 minus overlaps of 30 and 20 gives 70.
            double intersectingArea = intersections.Sum(dormer => Area.In3D(dormer.Intersection, facet.Pitch));

            measurement.Value = area - intersectingArea;
            // If the overlaps sum to more than the facet area, the value is floored at zero rather
            // than going negative.
            if (measurement.Value < 0)
                measurement.Value = 0;

            measurements.Add(measurement);
        }
    }
}
