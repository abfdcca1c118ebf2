/*
 * Holds the totals of one measurement run: waste-free and waste-adjusted squares, feet for each
 * edge type and sub type, squares of flagged facets, and breakdowns by pitch and by facet.
 */
using System.Collections.Generic;

namespace PrivoFen.Measurements
{
    /// <summary>
    /// Squares are roofing squares (100 ft²) and lengths are feet.
    /// </summary>
    public class MeasurementsResult : IMeasurementsResult
    {
        /// <summary>
        /// Sum over all facets with no waste added, while TotalSquares is this value raised by the
        /// waste percentage.
        /// </summary>
        public double MeasuredSquares { get; set; }
        public double ApronFlashing { get; set; }
        public double EaveEdge { get; set; }
        public double Eaves { get; set; }
        public double GutterToppers { get; set; }
        public double Gutters { get; set; }
        public double Hips { get; set; }
        public double IceAndWaterShield { get; set; }
        public double LowSlope { get; set; }
        public double PitchChanged { get; set; }
        public double RakeEdge { get; set; }
        public double Rakes { get; set; }
        public double RidgeVent { get; set; }
        public double Ridges { get; set; }
        public double TwoLayer { get; set; }
        public double Step { get; set; }
        public double StepFlashing { get; set; }
        public double TotalSquares { get; set; }
        public double TwoStory { get; set; }
        public double Valleys { get; set; }
        public double Wall { get; set; }
        /// <summary>
        /// One entry per pitch value, so facets that share a pitch are added together.
        /// </summary>
        public IDictionary<int, double> SquaresByPitch { get; set; }
        public IDictionary<Facet, double> SquaresByFacet { get; set; }
    }
}
