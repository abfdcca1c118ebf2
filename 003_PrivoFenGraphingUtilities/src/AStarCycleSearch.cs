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
            // The limited breadth-first pass runs first and is the only step that receives
            // removedEdges.
            var bfsCycleFinder = new BreadthFirstSearchCycleFinder<TVertex, TEdge>
            {
                TraversalLimit = 10
            };
            var found = bfsCycleFinder.FindCycles(graph, foundCyclesCallback, removedEdges);

            // Any cycle from the first pass skips the exhaustive search, which can be far slower
            // on dense graphs.
            if (found)
                return;

            // Only reached when the breadth-first pass found nothing.
            var dfsCycleFinder = new DepthFirstSearchCycleFinder<TVertex, TEdge>();

            dfsCycleFinder.FindCycles(graph, foundCyclesCallback);
        }
    }
}
