/*
 * Defines an undirected graph over reference-type vertices and edges, covering adjacency queries,
 * edge lookup between vertex pairs, editing, cloning and splitting into components.
 */
using System.Collections.Generic;

namespace PrivoFen.GraphingUtilities
{
    public interface IUndirectedGraph<TVertex, TEdge> where TVertex : class where TEdge : class
    {
        bool[][] CreateAdjacencyMatrix();
        IReadOnlyList<TEdge> Edges { get; }
        bool AreVertexesAdjacent(TVertex vertex1, TVertex vertex2);
        IEnumerable<TVertex> GetAdjacentVertexes(TVertex vertex);
        IEnumerable<TEdge> GetEdges(TVertex vertex);
        /// <summary>
        /// The breadth-first cycle finder tests the edge returned here against its removed-edge set
        /// to decide whether a vertex pair still counts as joined.
        /// </summary>
        TEdge GetFirstEdgeOrDefault(TVertex vertex1, TVertex vertex2);
        IReadOnlyList<TVertex> Vertexes { get; }
        void AddEdge(TVertex vertex1, TVertex vertex2, TEdge edge);
        void RemoveFirstEdge(TVertex vertex1, TVertex vertex2);
        void RemoveFirstEdge(TEdge edge);
        bool ContainsVertex(TVertex vertex);
        IUndirectedGraph<TVertex, TEdge> Clone(IEnumerable<TVertex> vertexes = null);
        void RemoveBridges();
        IEnumerable<IUndirectedGraph<TVertex, TEdge>> GetStronglyConnectedComponents();
        void Clear();
    }
}
