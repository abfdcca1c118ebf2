/*
 * Declares the public entry point that turns facet and edge lists plus a scalar into measurement
 * totals or a suggested waste breakdown.
 */
using System.Collections.Generic;

namespace PrivoFen.Measurements
{
    public interface IProjectMeasurementCalculator
    {
        /// <summary>
        /// wastePercentage is nullable and defaults to 10.0 when it is omitted, so a caller may
        /// still pass null explicitly.
        /// </summary>
        IMeasurementsResult Calculate(IList<Facet> facets, IList<Edge> edges, double scalar, double? wastePercentage = 10.0);
        ISuggestedWasteResult CalculateSuggestedWaste(IList<Facet> facets, IList<Edge> edges, double scalar);
    }
}
