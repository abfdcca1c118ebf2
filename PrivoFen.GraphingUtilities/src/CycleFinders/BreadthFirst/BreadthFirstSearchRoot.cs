/*
 * Acts as the root of one search tree. It owns the tree's visited map, gives each of its children
 * a separate path dictionary seeded with the root alone, and marks every new leaf visited once a
 * layer is complete. After each layer it compares the leaves of different children: one vertex
 * reached by two branches at the same depth closes an even cycle, and two adjacent leaves in
 * different branches close an odd one. Joined paths that share vertices other than the root and
 * the meeting point fail a length check and are dropped.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.GraphingUtilities.CycleFinders.BreadthFirst
{
    internal class BreadthFirstSearchRoot<TVertex, TEdge> : BreadthFirstSearchNode<TVertex, TEdge>
        where TVertex : class
        where TEdge : class
    {
        public BreadthFirstSearchRoot(IUndirectedGraph<TVertex, TEdge> graph, TVertex searchRootVertex, HashSet<TEdge> removedEdges)
            : base(graph, searchRootVertex, null, null, null, removedEdges)
        {
            Visited = graph.Vertexes.ToDictionary(v => v, v => false);
            Visited[searchRootVertex] = true;
        }
        /// <summary>
        /// Unlike the base, the root checks no travelled edge, since it has none.
        /// </summary>
        public override bool TraverseNextLayer()
        {
            if (ChildNodes == null)
            {
                ChildNodes = Graph.GetAdjacentVertexes(NodeVertex)
                    .Where(v => !Visited[v] && !RemovedEdges.Contains(Graph.GetFirstEdgeOrDefault(NodeVertex, v)))
                    .Select(v =>
                    {
                        // Each child gets a fresh dictionary holding only the path [root], so
                        // branches never share paths and can each hold the same vertex.
                        return new BreadthFirstSearchNode<TVertex, TEdge>(
                            Graph,
                            v,
                            Visited,
                            new Dictionary<TVertex, List<IList<TVertex>>>
                            {
                                {
                                    NodeVertex,
                                    new List<IList<TVertex>>(new[]
                                    {
                                        new[] { NodeVertex }
                                    })
                                }
                            },
                            NodeVertex,
                            RemovedEdges);

                    })
                    .ToList();

                // The new children are the leaves here; marking them visited stops later layers
                // from returning to them.
                foreach (var vertex in ChildNodes.SelectMany(childNode => childNode.GetLeafVerticies()))
                    Visited[vertex] = true;

                return ChildNodes.Any();
            }

            var childTreesChanged = false;
            foreach (var childNode in ChildNodes.ToArray())
            {
                if (childNode.TraverseNextLayer())
                    childTreesChanged = true;
                else
                    ChildNodes.Remove(childNode);
            }

            // Marked only after every branch has grown this layer, which is what lets two branches
            // meet at the same vertex.
            foreach (var vertex in ChildNodes.SelectMany(childNode => childNode.GetLeafVerticies()))
                Visited[vertex] = true;

            return childTreesChanged;
        }
        /// <summary>
        /// Needs at least one earlier TraverseNextLayer call, since ChildNodes is null before that;
        /// FindCycles calls this only after a traversal.
        /// </summary>
        public IList<IList<TVertex>> GetCycleCandidatesByAdjacentLeafVerticies()
        {
            var cycleCandidates = new List<IList<TVertex>>();
            // Compares each unordered pair of root children once (j > i).
            for (var i = 0; i < ChildNodes.Count - 1; i++)
            {
                var child = ChildNodes[i];
                var childLeaves = child.GetLeafVerticies().ToArray();
                for (var j = i + 1; j < ChildNodes.Count; j++)
                {
                    var otherChild = ChildNodes[j];
                    var otherChildLeaves = otherChild.GetLeafVerticies().ToArray();

                    foreach (var vertex in childLeaves)
                    {
                        foreach (var otherVertex in otherChildLeaves)
                        {
                            // Skip leaf pairs that aren't joined, or whose first connecting edge
                            // is removed.
                            if (!Graph.AreVertexesAdjacent(otherVertex, vertex) || RemovedEdges.Contains(Graph.GetFirstEdgeOrDefault(otherVertex, vertex)))
                                continue;

                            var paths = child.GetPathsForLeafVertex(vertex);
                            var otherPaths = otherChild.GetPathsForLeafVertex(otherVertex);


                            foreach (var path in paths.Select(path => path.ToArray()))
                            {
                                foreach (var otherPath in otherPaths)
                                {
                                    // Union keeps first occurrences in order, so the result runs
                                    // from the root down this branch to vertex, across to
                                    // otherVertex and back up the other branch without repeating
                                    // the root. Example: A,B,D and A,C,E with D and E joined give
                                    // A,B,D,E,C.
                                    var newPath = new[] { NodeVertex }.Union(path.Union(otherPath.AsEnumerable().Reverse())).ToArray();

                                    // Both paths have the same depth n, so a simple odd cycle has
                                    // 2n − 1 vertices (5 for n = 3); a shorter result means the
                                    // branches share vertices beyond the root.
                                    if (newPath.Length != otherPath.Count()*2 - 1)
                                        continue;

                                    cycleCandidates.Add(newPath);
                                }
                            }
                        }
                    }
                }
            }

            return cycleCandidates;
        }
        /// <summary>
        /// Pairs the branches as above, but matches leaves that are the same vertex.
        /// </summary>
        public IList<IList<TVertex>> GetCycleCandidatesByIntersectingLeafVerticies()
        {
            var cycleCandidates = new List<IList<TVertex>>();
            for (var i = 0; i < ChildNodes.Count - 1; i++)
            {
                var child = ChildNodes[i];
                var childLeaves = child.GetLeafVerticies().ToArray();
                for (var j = i + 1; j < ChildNodes.Count; j++)
                {
                    var otherChild = ChildNodes[j];
                    var otherChildLeaves = otherChild.GetLeafVerticies().ToArray();

                    foreach (var vertex in childLeaves)
                    {
                        foreach (var otherVertex in otherChildLeaves)
                        {
                            // Reference comparison, since TVertex is only constrained to class.
                            if (vertex != otherVertex)
                                continue;

                            var paths = child.GetPathsForLeafVertex(vertex);
                            var otherPaths = otherChild.GetPathsForLeafVertex(otherVertex);

                            foreach (var path in paths)
                            {
                                foreach (var otherPath in otherPaths)
                                {
                                    // Example: A,B,D and A,C,D give A,B,D,C; the shared end vertex
                                    // D and the root appear once.
                                    var newPath = new[] {NodeVertex}.Union(path.Union(otherPath.Reverse())).ToArray();

                                    // Two depth-n paths meeting at one vertex form an even cycle
                                    // of 2n − 2 vertices (4 for n = 3); fewer means the paths
                                    // overlap elsewhere.
                                    if (newPath.Length != otherPath.Count()*2 - 2)
                                        continue;

                                    cycleCandidates.Add(newPath);
                                }
                            }
                        }
                    }
                }
            }

            return cycleCandidates;
        }
    }
}
