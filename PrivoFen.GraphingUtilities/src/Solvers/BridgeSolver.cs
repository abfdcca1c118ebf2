/*
 * Deletes the bridges of an undirected graph using discovery times and low values. A depth-first
 * walk numbers the vertexes, and low holds the earliest time reachable from a vertex's subtree
 * through one non-tree edge. A tree edge whose child cannot reach its parent's time or earlier is
 * removed. RemoveBridges walks from each unvisited vertex with one shared counter, and the graph
 * is edited while the walks run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.GraphingUtilities.Solvers
{
    internal static class BridgeSolver
    {
        private static void DepthFirstSearch<TVertex, TEdge>(
            TVertex parentVertex,
            IDictionary<TVertex, bool> visitedVertexes,
            IUndirectedGraph<TVertex, TEdge> sourceGraph,
            IDictionary<TVertex, int> discoveryTimes,
            IDictionary<TVertex, int> low,
            IDictionary<TVertex, TVertex> parentDictionary,
            ref int time)
            where TVertex : class
            where TEdge : class
        {
            visitedVertexes[parentVertex] = true;
            discoveryTimes[parentVertex] = low[parentVertex] = ++time;

            // Copied to an array because removing a bridge below edits the live adjacency list
            // that would otherwise be enumerated.
            var adjacentVertexes = sourceGraph.GetAdjacentVertexes(parentVertex).ToArray();
            var treeEdgeSkipped = false;

            foreach (var vertex in adjacentVertexes)
            {
                if (visitedVertexes[vertex])
                {
                    // The tree edge back to the parent is not a back edge, but a parallel edge to
                    // the parent is, so the parent is skipped once. The root has no parent entry,
                    // so it never takes a back edge's time.
                    if (parentDictionary.ContainsKey(parentVertex) && (treeEdgeSkipped || !ReferenceEquals(vertex, parentDictionary[parentVertex])))
                        low[parentVertex] = Math.Min(low[parentVertex], discoveryTimes[vertex]);
                    else
                        treeEdgeSkipped = true;

                    continue;
                }

                parentDictionary[vertex] = parentVertex;

                DepthFirstSearch(vertex, visitedVertexes, sourceGraph, discoveryTimes, low, parentDictionary, ref time);

                low[parentVertex] = Math.Min(low[parentVertex], low[vertex]);

                // Example: on path a-b-c with times a=1, b=2, c=3, low[c]=3 > 2 and low[b]=2 > 1,
                // so both edges go; in triangle a-b-c the back edge gives low[c]=1 and nothing is
                // removed.
                if (low[vertex] <= discoveryTimes[parentVertex])
                    continue;

                sourceGraph.RemoveFirstEdge(parentVertex, vertex);
            }
        }

        public static void RemoveBridges<TVertex, TEdge>(IUndirectedGraph<TVertex, TEdge> sourceGraph)
            where TVertex : class
            where TEdge : class
        {
            // Seeded for every vertex up front, so lookups never miss even after a removal drops a
            // vertex from the graph.
            var visitedVertexes = sourceGraph.Vertexes.ToDictionary(vertex => vertex, vertex => false);
            var time = 0;
            var discoveryTimes = new Dictionary<TVertex, int>();
            var low = new Dictionary<TVertex, int>();
            var parentVertexes = new Dictionary<TVertex, TVertex>();

            // Vertexes is an array snapshot, so removals during the walks do not disturb this
            // loop.
            foreach (var vertex in sourceGraph.Vertexes)
            {
                if (visitedVertexes[vertex])
                    continue;

                DepthFirstSearch(vertex, visitedVertexes, sourceGraph, discoveryTimes, low, parentVertexes, ref time);
            }
        }
    }
}
