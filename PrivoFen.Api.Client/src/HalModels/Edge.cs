/*
 * Links two vertices as a drawing edge, keeping both the vertex ids and the Vertex objects; it is
 * not a HalResource.
 */
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels
{
    public class Edge
    {
        public int Id { get; set; }
        public int StartVertexId { get; set; }
        public int EndVertexId { get; set; }
        public EdgeType EdgeType { get; set; }
        public IList<EdgeSubType> EdgeSubTypes { get; set; }
        public Vertex StartVertex { get; set; }
        public Vertex EndVertex { get; set; }
    }
}
