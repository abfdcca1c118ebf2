using System;
using System.Collections.Generic;
using PrivoFen.GraphingUtilities.CycleFinders.BreadthFirst;
using PrivoFen.GraphingUtilities.CycleFinders.DepthFirst;

namespace PrivoFen.GraphingUtilities
{
    internal class AStarCycleSearch<TVertex, TEdge> : IAStarCycleSearch<TVertex, TEdge>
        where TEdge : class
        where TVertex : class
    {
        public void Search(
            IUndirectedGraph<TVertex, TEdge> graph,
            HashSet<TEdge> removedEdges,
            Action<IEnumerable<IList<TVertex>>> foundCyclesCallback)
        {
            // The limited breadth-first pass runs first; Johnson's search below runs on a clone
            // without removedEdges.
            var bfsCycleFinder = new BreadthFirstSearchCycleFinder<TVertex, TEdge>
            {
                TraversalLimit = 10
            };
            var found = bfsCycleFinder.FindCycles(graph, foundCyclesCallback, removedEdges);

            // A first pass that finished within its limit skips the exhaustive search, which can
            // be far slower on dense graphs.
            if (found)
                return;

            // Only reached when the breadth-first pass did not finish within its limit.
            var dfsCycleFinder = new DepthFirstSearchCycleFinder<TVertex, TEdge>();
            var remainingGraph = graph.Clone();
            foreach (var removedEdge in removedEdges)
                remainingGraph.RemoveFirstEdge(removedEdge);

            dfsCycleFinder.FindCycles(remainingGraph, foundCyclesCallback);
        }
    }
}
