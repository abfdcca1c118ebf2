using System.Collections.Generic;

namespace PrivoFen.Measurements
{
    /// <summary>
    /// A line of the drawing with its type, its sub types and the facets on either side.
    /// </summary>
    public class Edge
    {
        public Vertex Vertex1 { get; set; }
        public Vertex Vertex2 { get; set; }
        public EdgeType EdgeType { get; set; }
        public IList<EdgeSubType> EdgeSubTypes { get; set; } = new List<EdgeSubType>();
        public IList<Facet> Facets { get; set; } = new List<Facet>();
    }
}
