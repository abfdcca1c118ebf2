/*
 * Response model of a drawing edge, carrying vertex ids, a type and subtypes.
 */
namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
{
    public class Edge
    {
        public int Id { get; set; }
        public int StartVertexId { get; set; }
        public int EndVertexId { get; set; }
        public EdgeType EdgeType { get; set; }
        public System.Collections.Generic.IList<EdgeSubType> EdgeSubTypes { get; set; }
        /// <summary>
        /// Full start and end vertices come alongside the ids, whereas EdgeDto has only the ids.
        /// </summary>
        public Vertex StartVertex { get; set; }
        public Vertex EndVertex { get; set; }
    }
}
