using PrivoFen.Measurements.Internals;

namespace PrivoFen.Measurements
{
    /// <summary>
    /// An edge with no pitch on either side keeps its plan length; with one pitch, that one is
    /// used.
    /// </summary>
    public class EdgeLengthCalculator : IEdgeLengthCalculator
    {
        public double CalculateEdgeLength3DWithAveragePitch(Vertex start, Vertex end, int? pitch1, int? pitch2)
        {
            if (!pitch1.HasValue && !pitch2.HasValue)
                return Length.Distance(start, end);

            return Length.Distance3D(start, end, pitch1 ?? pitch2.Value, pitch2 ?? pitch1.Value);
        }

        public double CalculateEdgeLength3DWithSinglePitch(Vertex start, Vertex end, int? pitch1, int? pitch2)
        {
            var pitch = pitch1 ?? pitch2;
            return pitch.HasValue ? Length.Distance3D(start, end, pitch.Value) : Length.Distance(start, end);
        }
    }
}
