/*
 * Declares a calculator that maps a sequence of edges to a sequence of edge measurements.
 */
using System.Collections.Generic;

namespace PrivoFen.Measurements.Internals
{
    internal interface IEdgeMeasurementCalculator
    {
        IEnumerable<Measurement<Edge>> Calculate(IEnumerable<Edge> edges);
    }
}
