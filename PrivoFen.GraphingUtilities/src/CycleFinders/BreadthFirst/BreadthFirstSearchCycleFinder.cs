/*
 * Grows a breadth-first search tree from every vertex of the graph at once, one layer per pass,
 * and reports cycle candidates after each pass. Each pass advances every live root one level and
 * drops roots that can no longer grow. It then sends each root's intersecting-leaf candidates, and
 * after those its adjacent-leaf candidates, to the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.GraphingUtilities.CycleFinders.BreadthFirst
{
    internal class BreadthFirstSearchCycleFinder<TVertex, TEdge>
		where TVertex : class
        where TEdge : class
	{
        public int TraversalLimit { get; set; } = 10;
		
        public bool FindCycles(IUndirectedGraph<TVertex, TEdge> graph, Action<IEnumerable<IList<TVertex>>> foundCycleCallback, HashSet<TEdge> removedEdges)
        {
            // Each root builds its own visited map, so searches from different start vertices
            // don't block one another.
            var searchNodes = graph.Vertexes.Select(vertex => new BreadthFirstSearchRoot<TVertex, TEdge>(graph, vertex, removedEdges)).ToList();

            bool treesChanged;
            var traversalCount = 0;
		
            do
            {
                traversalCount++;
                treesChanged = false;

                foreach (var searchNode in searchNodes.ToArray())
                {
                    if (searchNode.TraverseNextLayer())
                        treesChanged = true;
                    else
                        searchNodes.Remove(searchNode);
                }

                // When nothing grew, continue jumps to the loop condition, which is then false, so
                // the loop ends without reporting.
                if (!treesChanged)
                    continue;

                foreach (var searchNode in searchNodes)
                {
                    var cycleCandidates = searchNode.GetCycleCandidatesByIntersectingLeafVerticies();
                    foundCycleCallback(cycleCandidates);
                }

                foreach (var searchNode in searchNodes)
                {
                    var cycleCandidates = searchNode.GetCycleCandidatesByAdjacentLeafVerticies();
                    foundCycleCallback(cycleCandidates);
                }
            } while (treesChanged && traversalCount < TraversalLimit);

            // True only when the loop ended in fewer than TraversalLimit passes; with the default
            // 10, stopping after pass 4 gives true and running pass 10 gives false.
            var traversalCompleted = traversalCount < TraversalLimit;
            return traversalCompleted;
        }
    }
}
