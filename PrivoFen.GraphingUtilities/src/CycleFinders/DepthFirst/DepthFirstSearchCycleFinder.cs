/*
 * Runs the Johnson elementary-cycle search on the graph's adjacency matrix and passes the cycles
 * of three or more vertexes to the callback, shortest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoFen.GraphingUtilities.CycleFinders.DepthFirst.Johnson;

namespace PrivoFen.GraphingUtilities.CycleFinders.DepthFirst
{
    internal class DepthFirstSearchCycleFinder<TVertex, TEdge>
        where TEdge : class
        where TVertex : class
    {
        public bool FindCycles(
            IUndirectedGraph<TVertex, TEdge> graph,
            Action<IEnumerable<IList<TVertex>>> foundCyclesCallback)
        {
            var adjacencyMatrix = graph.CreateAdjacencyMatrix();
            // Matrix rows and the Vertexes array both follow the graph's key order, so index i in
            // a found cycle maps back to the right vertex.
            var elementaryCyclesSearch = new ElementaryCyclesSearch<TVertex>(adjacencyMatrix, graph.Vertexes.ToArray());
            var cycles = elementaryCyclesSearch.GetElementaryCycles()
                .Where(c => c.Count > 2)
                .OrderBy(c => c.Count);
            foundCyclesCallback(cycles);
            return true;
        }
    }
}
