/*
 * Declares read-only measurement totals for a project as get-only doubles. It also exposes two
 * breakdowns of squares, one keyed by an int and one keyed by Facet. Implementations choose the
 * storage. Callers only read values through this interface.
 */
using System.Collections.Generic;

namespace PrivoFen.Measurements
{
    public interface IMeasurementsResult
    {
        double MeasuredSquares { get; }
        double ApronFlashing { get; }
        double EaveEdge { get; }
        double Eaves { get; }
        double GutterToppers { get; }
        double Gutters { get; }
        double Hips { get; }
        double IceAndWaterShield { get; }
        double LowSlope { get; }
        double PitchChanged { get; }
        double RakeEdge { get; }
        double Rakes { get; }
        double RidgeVent { get; }
        double Ridges { get; }
        double TwoLayer { get; }
        double Step { get; }
        double StepFlashing { get; }
        double TotalSquares { get; }
        double TwoStory { get; }
        double Valleys { get; }
        double Wall { get; }

        /// <summary>
        /// The interface sets no range or ordering for the int keys. Callers should treat a missing
        /// key as absent and not assume it means zero.
        /// </summary>
        IDictionary<int, double> SquaresByPitch { get; }
        IDictionary<Facet, double> SquaresByFacet { get; }
    }
}
