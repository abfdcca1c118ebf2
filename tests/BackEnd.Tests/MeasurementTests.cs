/*
 * Checks the roof measurement calculators on small hand-built roofs drawn in pixel coordinates. A
 * scale in metres per pixel turns those into squares of 100 sq ft and into lengths in feet. Facets
 * are rectangles closed by repeating their first vertex, and an edge's pitch factor comes from the
 * facets it is attached to. Comments next to the asserts show how each expected number is derived,
 * so a change in the calculator can be traced to a specific factor.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoFen.Measurements;
using Xunit;

namespace BackEnd.Tests
{
    public class MeasurementTests
    {
        /// <summary>
        /// At this scale 1 px² is 0.0025 m², and 200 px is 10 m.
        /// </summary>
        private const double Scale = 0.05; // metres per pixel

        /// <summary>
        /// Builds an axis-aligned rectangle from the corners (x1, y1) and (x2, y2). It has five
        /// vertices because the last one repeats the first to close the polygon.
        /// </summary>
        private static Facet Facet(int pitch, float x1, float y1, float x2, float y2, params FacetType[] types) => new Facet
        {
            Pitch = pitch,
            Vertexes = new List<Vertex> { new Vertex(x1, y1), new Vertex(x2, y1), new Vertex(x2, y2), new Vertex(x1, y2), new Vertex(x1, y1) },
            FacetTypes = types.ToList()
        };

        /// <summary>
        /// The edge starts with a single facet; a shared edge such as the ridge needs its second
        /// facet added afterwards.
        /// </summary>
        private static Edge Edge(EdgeType type, float x1, float y1, float x2, float y2, Facet facet, params EdgeSubType[] subTypes) => new Edge
        {
            EdgeType = type,
            Vertex1 = new Vertex(x1, y1),
            Vertex2 = new Vertex(x2, y2),
            Facets = new List<Facet> { facet },
            EdgeSubTypes = subTypes.ToList()
        };

        // Two 6/12 facets of 200 x 100 px meeting at a ridge along y = 100, and a 12/12 dormer of
        // 40 x 40 px on the second facet.
        private static (Facet front, Facet back, Facet dormer, List<Facet> facets, List<Edge> edges) Roof()
        {
            var front = Facet(6, 0, 0, 200, 100, FacetType.Normal);
            var back = Facet(6, 0, 100, 200, 200, FacetType.Normal, FacetType.TwoStory);
            var dormer = Facet(12, 50, 130, 90, 170, FacetType.Dormer);
            // The ridge belongs to both the front and back facets, so the back facet is added
            // after construction.
            var ridge = Edge(EdgeType.Ridge, 0, 100, 200, 100, front, EdgeSubType.RidgeVent);
            ridge.Facets.Add(back);
            var edges = new List<Edge>
            {
                Edge(EdgeType.Eave, 0, 0, 200, 0, front, EdgeSubType.Gutters),
                Edge(EdgeType.Eave, 0, 200, 200, 200, back),
                ridge,
                Edge(EdgeType.Rake, 0, 0, 0, 100, front),
                Edge(EdgeType.Rake, 200, 0, 200, 100, front),
                Edge(EdgeType.Rake, 0, 100, 0, 200, back),
                Edge(EdgeType.Rake, 200, 100, 200, 200, back)
            };
            return (front, back, dormer, new List<Facet> { front, back, dormer }, edges);
        }

        [Fact]
        public void M1_MeasuresTheRoofWithTheDormerDeducted()
        {
            var roof = Roof();

            var result = new ProjectMeasurementCalculator().Calculate(roof.facets, roof.edges, Scale);

            // 20000 px² at 0.05 m/px is 50 m² in plan, 55.90 m² at 6/12, 6.0172 squares.
            Assert.Equal(6.0172, result.SquaresByFacet[roof.front], 4);
            // The dormer's 1600 px² overlap is deducted at the host's pitch: 0.4814 squares.
            Assert.Equal(5.5358, result.SquaresByFacet[roof.back], 4);
            // The dormer's own area at 12/12: 4 m² / cos 45°.
            Assert.Equal(0.6089, result.SquaresByFacet[roof.dormer], 4);
            // The measured total is the sum of the three facets: 6.0172 + 5.5358 + 0.6089.
            Assert.Equal(12.1619, result.MeasuredSquares, 4);
            // Here TotalSquares equals MeasuredSquares times 1.1 (12.1619 × 1.1).
            Assert.Equal(13.3781, result.TotalSquares, 4);
            // Only the front and back facets have a 6/12 pitch: 6.0172 + 5.5358.
            Assert.Equal(11.5530, result.SquaresByPitch[6], 4);
            // Only the back facet is marked TwoStory, so this equals its squares after the dormer
            // deduction.
            Assert.Equal(5.5358, result.TwoStory, 4);
            Assert.Equal(0, result.LowSlope);
            // 200 px eaves are 10 m, 32.81 ft; the rakes are 5 m in plan, 5.59 m at 6/12.
            Assert.Equal(65.6168, result.Eaves, 4);
            // Ridge, ridge vent and gutters are each one 200 px edge left at its flat length: 10
            // m, which is 32.8084 ft. Only the ridge carries RidgeVent and only the front eave
            // carries Gutters.
            Assert.Equal(32.8084, result.Ridges, 4);
            Assert.Equal(32.8084, result.RidgeVent, 4);
            Assert.Equal(32.8084, result.Gutters, 4);
            // Four rakes at 5.5902 m each give 22.3607 m, which is 73.3618 ft.
            Assert.Equal(73.3618, result.Rakes, 4);
            Assert.Equal(0, result.Valleys);
        }

        [Fact]
        public void M2_SuggestsWasteFromRakesAndSquares()
        {
            var roof = Roof();

            var waste = new ProjectMeasurementCalculator().CalculateSuggestedWaste(roof.facets, roof.edges, Scale);

            // 73.36 ft of rakes x 0.25% / 12.16 squares + 5% handling.
            Assert.Equal(6.51, waste.SuggestedWastePercent);
            // The roof has no valleys, yet the valley waste still comes out at 2.3.
            Assert.Equal(2.3, waste.ValleysWastePercent);
        }

        [Fact]
        public void M3_EdgeLengthsIn3D()
        {
            var calculator = new EdgeLengthCalculator();
            var start = new Vertex(0, 0);
            var end = new Vertex(6, 8);

            // The plan length from (0,0) to (6,8) is 10. One 6/12 pitch gives 10 × √1.25, and it
            // makes no difference which argument carries the pitch.
            Assert.Equal(11.1803, calculator.CalculateEdgeLength3DWithSinglePitch(start, end, 6, null), 4);
            Assert.Equal(11.1803, calculator.CalculateEdgeLength3DWithSinglePitch(start, end, null, 6), 4);
            // Two 12/12 pitches give 10 × √1.5; with no pitch at all the plan length of 10 comes
            // back unchanged.
            Assert.Equal(12.2474, calculator.CalculateEdgeLength3DWithAveragePitch(start, end, 12, 12), 4);
            Assert.Equal(10, calculator.CalculateEdgeLength3DWithAveragePitch(start, end, null, null), 4);
        }

        [Fact]
        public void OnlyHipsValleysRakesAndStepsGetPitchAdjustedLengths()
        {
            var facet = Facet(12, 0, 0, 100, 100);
            double Length(EdgeType type)
            {
                // At 1 / 3.28084 m/px, one pixel is one foot. Adding up every length category
                // gives the edge's length whatever bucket it lands in.
                var r = new ProjectMeasurementCalculator().Calculate(new List<Facet> { facet }, new List<Edge> { Edge(type, 0, 0, 100, 0, facet) }, 1 / 3.28084);
                return r.Eaves + r.Rakes + r.Ridges + r.Hips + r.Valleys + r.Step + r.Wall + r.PitchChanged;
            }

            // A wall stays flat at 100; a step takes the 12/12 factor √2; a valley takes √1.5.
            Assert.Equal(100, Length(EdgeType.Wall), 4);
            Assert.Equal(141.4214, Length(EdgeType.Step), 4);
            Assert.Equal(122.4745, Length(EdgeType.Valley), 4);
        }

        [Fact]
        public void DormerDeductionIsClampedAtZeroAndRemovedFacetsAreLeftOut()
        {
            var small = Facet(6, 0, 0, 40, 40);
            var removed = Facet(6, 100, 100, 140, 140, FacetType.Removed);
            var facets = new List<Facet>
            {
                small, removed,
                Facet(6, 0, 0, 40, 40, FacetType.Dormer),
                Facet(6, -10, -10, 50, 50, FacetType.Dormer)
            };

            var result = new ProjectMeasurementCalculator().Calculate(facets, new List<Edge>(), Scale);

            // Both dormers cover the whole 40 x 40 facet, so together they deduct more than its
            // area; the result is clamped at 0, not negative.
            Assert.Equal(0, result.SquaresByFacet[small]);
            Assert.False(result.SquaresByFacet.ContainsKey(removed));
            // The count covers the small facet and the two dormers, because the removed facet gets
            // no entry at all.
            Assert.Equal(3, result.SquaresByFacet.Count);

            // A flat U of 7600 px² and a dormer across both arms, 400 px² over each: 6800 px² is
            // 17 m², 1.8299 squares.
            var u = new Facet
            {
                Pitch = 0,
                Vertexes = new[] { (0, 0), (100, 0), (100, 100), (70, 100), (70, 40), (30, 40), (30, 100), (0, 100), (0, 0) }
                    .Select(p => new Vertex(p.Item1, p.Item2)).ToList(),
                FacetTypes = new List<FacetType> { FacetType.Normal }
            };
            // The dormer covers 80 x 20 px, but its middle 800 px² lies over the U's notch and is
            // not deducted. The deduction therefore uses the real overlap, not the dormer's full
            // area, and pitch 0 keeps the plan area unchanged.
            var acrossBothArms = new ProjectMeasurementCalculator().Calculate(new List<Facet> { u, Facet(6, 10, 60, 90, 80, FacetType.Dormer) }, new List<Edge>(), Scale);
            Assert.Equal(1.8299, acrossBothArms.SquaresByFacet[u], 4);
        }

        [Fact]
        public void NoSquaresGiveNoSuggestedWaste()
        {
            var waste = new ProjectMeasurementCalculator().CalculateSuggestedWaste(new List<Facet>(), new List<Edge>(), Scale);

            // With no squares, the result is 0, not the 5% handling allowance.
            Assert.Equal(0, waste.SuggestedWastePercent);
        }
    }
}
