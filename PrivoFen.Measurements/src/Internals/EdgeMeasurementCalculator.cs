/*
 * Measures edges by type. Hips and valleys use the averaged pitches of the first two adjoining
 * facets, and rakes and steps use the single-pitch method. Every other type keeps its flat plan
 * length.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.Measurements.Internals
{
    internal class EdgeMeasurementCalculator : IEdgeMeasurementCalculator
    {
        private readonly EdgeLengthCalculator _edgeLengthCalculator;

        public EdgeMeasurementCalculator(EdgeLengthCalculator edgeLengthCalculator)
        {
            _edgeLengthCalculator = edgeLengthCalculator;
        }

        public IEnumerable<Measurement<Edge>> Calculate(IEnumerable<Edge> edges)
        {
            // Select is deferred, so lengths are computed only when the result is enumerated, and
            // again on each enumeration.
            return edges.Select(edge => new Measurement<Edge>
            {
                Item = edge,
                Value = CalculateEdgeLength(edge)
            });
        }

        internal double CalculateEdgeLength(Edge edge)
        {
            if (edge == null) throw new ArgumentNullException("edge");

            // Only X and Y are copied into the new vertexes handed to the length calculator.
            var v1 = new Vertex(edge.Vertex1.X, edge.Vertex1.Y);
            var v2 = new Vertex(edge.Vertex2.X, edge.Vertex2.Y);

            // Facets beyond the second are ignored; with zero or one facet, the missing pitches
            // stay null.
            int? pitch_side1 = null;
            if (edge.Facets.Count > 0)
                pitch_side1 = edge.Facets[0].Pitch;

            int? pitch_side2 = null;
            if (edge.Facets.Count > 1)
                pitch_side2 = edge.Facets[1].Pitch;

            switch (edge.EdgeType)
            {
                case EdgeType.Hip:
                case EdgeType.Valley:
                    return _edgeLengthCalculator.CalculateEdgeLength3DWithAveragePitch(v1, v2, pitch_side1, pitch_side2);
                case EdgeType.Rake:
                case EdgeType.Step:
                     return _edgeLengthCalculator.CalculateEdgeLength3DWithSinglePitch(v1, v2, pitch_side1, pitch_side2);
                default:
                    // Eave, ridge, wall, pitch change and Unknown edges take the straight 2D
                    // distance and ignore pitch.
                    return Length.Distance(edge.Vertex1, edge.Vertex2);
            }
        }
    }
}
