/*
 * Turns a drawing's facets and edges into roofing totals. Calculate measures each facet's sloped
 * area and each edge's length in drawing units, scales them by the metres-per-pixel factor,
 * converts them to squares and feet, and then sums them by facet type, edge type and edge sub
 * type. CalculateSuggestedWaste runs Calculate with no waste and passes selected totals to the
 * waste calculator.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoFen.Measurements.Internals;

namespace PrivoFen.Measurements
{
    /// <summary>
    /// Measures a drawing whose scale is given in metres per pixel.
    /// </summary>
    public class ProjectMeasurementCalculator : IProjectMeasurementCalculator
    {
        public IMeasurementsResult Calculate(IList<Facet> facets, IList<Edge> edges, double scalar, double? wastePercentage = 10.0)
        {
            // Keyed on the Facet objects, which compare by reference, so ToDictionary throws if
            // the facet calculator yields the same object twice.
            var squaresByFacet = new FacetMeasurementCalculator(new DormerFinder(new Clipper()))
                .Calculate(facets)
                .ToDictionary(measurement => measurement.Item, measurement => Conversion.ToSquares(Conversion.Scale2D(measurement.Value, scalar)));
            // Kept as a list, so an Edge that appears more than once adds to the totals each time
            // and does not throw.
            var feetByEdge = new EdgeMeasurementCalculator(new EdgeLengthCalculator())
                .Calculate(edges)
                .Select(measurement => new Measurement<Edge> { Item = measurement.Item, Value = Conversion.ToFeet(Conversion.Scale(measurement.Value, scalar)) })
                .ToList();

            // A facet or edge counts toward every type or sub type it lists, so one item can add
            // to several totals, and a type that matches nothing sums to 0.
            double Squares(FacetType type) => squaresByFacet.Where(pair => pair.Key.FacetTypes.Contains(type)).Sum(pair => pair.Value);
            double Feet(EdgeType type) => feetByEdge.Where(m => m.Item.EdgeType == type).Sum(m => m.Value);
            double SubTypeFeet(EdgeSubType subType) => feetByEdge.Where(m => m.Item.EdgeSubTypes.Contains(subType)).Sum(m => m.Value);

            var measuredSquares = squaresByFacet.Values.Sum();
            // A null waste percentage counts as 0. For example, 25 squares at the default 10 give
            // 25 × 1.1 = 27.5. Two 6/12 facets of 10 and 5 squares and a 4/12 facet of 8 squares
            // give SquaresByPitch {6: 15, 4: 8}.
            return new MeasurementsResult
            {
                MeasuredSquares = measuredSquares,
                TotalSquares = measuredSquares * (1 + (wastePercentage ?? 0) / 100.0),
                Eaves = Feet(EdgeType.Eave),
                Rakes = Feet(EdgeType.Rake),
                Ridges = Feet(EdgeType.Ridge),
                Hips = Feet(EdgeType.Hip),
                Valleys = Feet(EdgeType.Valley),
                Step = Feet(EdgeType.Step),
                Wall = Feet(EdgeType.Wall),
                PitchChanged = Feet(EdgeType.PitchChange),
                IceAndWaterShield = SubTypeFeet(EdgeSubType.IceWaterShield),
                RidgeVent = SubTypeFeet(EdgeSubType.RidgeVent),
                RakeEdge = SubTypeFeet(EdgeSubType.RakeEdge),
                EaveEdge = SubTypeFeet(EdgeSubType.EaveEdge),
                StepFlashing = SubTypeFeet(EdgeSubType.StepFlashing),
                ApronFlashing = SubTypeFeet(EdgeSubType.ApronFlashing),
                Gutters = SubTypeFeet(EdgeSubType.Gutters),
                GutterToppers = SubTypeFeet(EdgeSubType.GutterToppers),
                LowSlope = Squares(FacetType.LowSlope),
                TwoStory = Squares(FacetType.TwoStory),
                TwoLayer = Squares(FacetType.TwoLayer),
                SquaresByPitch = squaresByFacet.GroupBy(pair => pair.Key.Pitch).ToDictionary(group => group.Key, group => group.Sum(pair => pair.Value)),
                SquaresByFacet = squaresByFacet
            };
        }

        public ISuggestedWasteResult CalculateSuggestedWaste(IList<Facet> facets, IList<Edge> edges, double scalar)
        {
            // With no waste, TotalSquares equals MeasuredSquares, and only MeasuredSquares and
            // four edge totals are used here.
            var measurements = Calculate(facets, edges, scalar, null);
            // SuggestedWastePercent is assigned first, so SuggestedWasteCalculator.Calculate runs
            // before its per-item percentages are read.
            return new SuggestedWasteResult
            {
                SuggestedWastePercent = SuggestedWasteCalculator.Calculate(measurements.Valleys, measurements.Hips, measurements.Step, measurements.Rakes, measurements.MeasuredSquares),
                ValleysWastePercent = SuggestedWasteCalculator.ValleysWastePercent,
                HipsWastePercent = SuggestedWasteCalculator.HipsWastePercent,
                StepsWastePercent = SuggestedWasteCalculator.StepsWastePercent,
                RakesWastePercent = SuggestedWasteCalculator.RakesWastePercent,
                HandlingWastePercent = SuggestedWasteCalculator.HandlingWastePercent
            };
        }
    }
}
