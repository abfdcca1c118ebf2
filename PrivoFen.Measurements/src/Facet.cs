using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.Measurements
{
    /// <summary>
    /// One plane of the roof: its outline in drawing order, its pitch (rise per 12 of run) and its
    /// types.
    /// </summary>
    public class Facet
    {
        public IList<Vertex> Vertexes { get; set; } = new List<Vertex>();
        public int Pitch { get; set; }
        public IList<FacetType> FacetTypes { get; set; } = new List<FacetType>();

        /// <summary>
        /// The outline in order with each corner once, so a closing corner that repeats the first
        /// is dropped.
        /// </summary>
        public IList<Vertex> GetDistinctVertexes()
        {
            var distinct = new List<Vertex>();
            foreach (var vertex in Vertexes.Where(vertex => !distinct.Any(seen => seen.X == vertex.X && seen.Y == vertex.Y)))
                distinct.Add(vertex);
            return distinct;
        }
    }
}
