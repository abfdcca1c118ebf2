/*
 * Declares a calculator that maps a facet list, which has to be indexable, to facet measurements.
 */
using System.Collections.Generic;

namespace PrivoFen.Measurements.Internals
{
    internal interface IFacetMeasurementCalculator
    {
        IEnumerable<Measurement<Facet>> Calculate(IList<Facet> facets);
    }
}
