/*
 * Splits an undirected graph into its connected pieces. A recursive depth-first walk from each
 * unvisited vertex collects every vertex it reaches, and each collection becomes a separate
 * subgraph built with Clone.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.GraphingUtilities.Solvers
{
    internal static class StronglyConnectedComponentSolver
    {
        public static IEnumerable<IUndirectedGraph<TVertex, TEdge>> GetStronglyConnectedComponents<TVertex, TEdge>(IUndirectedGraph<TVertex, TEdge> sourceGraph)
            where TVertex : class
            where TEdge : class
        {
            // Seeded for all vertexes, so the indexer never misses during the walk.
            var visitedVertexes = sourceGraph.Vertexes.ToDictionary(vertex => vertex, vertex => false);
            var stronglyConnectedComponentGraphs = new List<IUndirectedGraph<TVertex, TEdge>>();

            foreach (var vertex in sourceGraph.Vertexes)
            {
                if (visitedVertexes[vertex])
                    continue;

                var stronglyConnectedComponentVertexes = new List<TVertex>();

                DepthFirstSearch(vertex, stronglyConnectedComponentVertexes, visitedVertexes, sourceGraph);

                // In UndirectedGraph every vertex has at least one adjacency and all of its
                // neighbours lie in the same piece, so each subgraph keeps all of that piece's
                // edges.
                stronglyConnectedComponentGraphs.Add(sourceGraph.Clone(stronglyConnectedComponentVertexes));
            }

            return stronglyConnectedComponentGraphs;
        }

        private static void DepthFirstSearch<TVertex, TEdge>(
            TVertex vertex,
            ICollection<TVertex> vertexes,
            IDictionary<TVertex, bool> visitedVertexes,
            IUndirectedGraph<TVertex, TEdge> sourceGraph)
            where TVertex : class
            where TEdge : class
        {
            // Marked before recursing, so cycles and parallel edges never lead back into a visited
            // vertex.
            visitedVertexes[vertex] = true;
            vertexes.Add(vertex);

            var adjacentVertexes = sourceGraph.GetAdjacentVertexes(vertex);

            foreach (var adjacentVertex in adjacentVertexes)
            {
                if (visitedVertexes[adjacentVertex])
                    continue;

                DepthFirstSearch(adjacentVertex, vertexes, visitedVertexes, sourceGraph);
            }
        }
    }
}
