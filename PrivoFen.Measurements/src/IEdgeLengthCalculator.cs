/*
 * Contract for edge lengths from two plan vertexes and the nullable pitches of up to two adjoining
 * facets.
 */
namespace PrivoFen.Measurements
{
    public interface IEdgeLengthCalculator
	{
	    double CalculateEdgeLength3DWithAveragePitch(Vertex start, Vertex end, int? pitch1, int? pitch2);
	    double CalculateEdgeLength3DWithSinglePitch(Vertex start, Vertex end, int? pitch1, int? pitch2);
	}
}
