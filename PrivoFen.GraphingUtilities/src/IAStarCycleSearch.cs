/*
 * Declares a cycle search that takes a graph and a set of removed edges and reports cycles, as
 * vertex lists, through a callback.
 */
using System;
using System.Collections.Generic;

namespace PrivoFen.GraphingUtilities
{
    public interface IAStarCycleSearch<TVertex, TEdge>
	    where TVertex : class
	    where TEdge : class
    {
        void Search(IUndirectedGraph<TVertex, TEdge> graph,
            HashSet<TEdge> removedEdges,
            Action<IEnumerable<IList<TVertex>>> foundCyclesCallback);
    }
}
