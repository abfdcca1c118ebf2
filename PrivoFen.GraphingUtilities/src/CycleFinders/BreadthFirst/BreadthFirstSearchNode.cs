/*
 * Represents one node in a search tree: it holds the vertex it reached, the edge it came over and
 * its child nodes, and grows its subtree by one level on each TraverseNextLayer call. All nodes of
 * one tree share a visited map. Nodes under the same child of the root share a dictionary from
 * vertex to every root-to-vertex path found so far, which each new node extends from its parent's
 * paths. A node that stops growing returns false, and its parent drops it.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.GraphingUtilities.CycleFinders.BreadthFirst
{
    internal class BreadthFirstSearchNode<TVertex, TEdge>
        where TVertex : class
        where TEdge : class
    {
        protected readonly IUndirectedGraph<TVertex, TEdge> Graph;
        protected readonly TVertex NodeVertex;
        protected readonly HashSet<TEdge> RemovedEdges;

        protected List<BreadthFirstSearchNode<TVertex, TEdge>> ChildNodes;
        /// <summary>
        /// Paths keyed by their last vertex; a vertex reached twice in one branch keeps one path
        /// per arrival.
        /// </summary>
        protected Dictionary<TVertex, List<IList<TVertex>>> PathDictionary;
        /// <summary>
        /// Null for the root; otherwise the first edge between the parent and this vertex.
        /// </summary>
        protected TEdge TravelledEdge;
        protected Dictionary<TVertex, bool> Visited;

        public BreadthFirstSearchNode(IUndirectedGraph<TVertex, TEdge> graph, TVertex vertex, Dictionary<TVertex, bool> visited, Dictionary<TVertex, List<IList<TVertex>>> pathDictionary, TVertex parentVertex, HashSet<TEdge> removedEdges)
        {
            Graph = graph;
            NodeVertex = vertex;
            Visited = visited;
            PathDictionary = pathDictionary;
            RemovedEdges = removedEdges;

            if (parentVertex != null)
            {
                if (!pathDictionary.ContainsKey(vertex))
                    pathDictionary.Add(vertex, new List<IList<TVertex>>());

                // Example: with {A: [[A]]} and parent A, creating B stores [[A, B]] under B.
                var parentPaths = PathDictionary[parentVertex];
                var paths = parentPaths.Select(path => path.Concat(new[] {vertex}).ToArray());
                pathDictionary[vertex].AddRange(paths);
                TravelledEdge = graph.GetFirstEdgeOrDefault(parentVertex, vertex);
            }
        }

        public virtual bool TraverseNextLayer()
        {
            // Checked on every later layer, so once this edge is in the removed set the node
            // clears its children and returns false, and its parent drops the whole subtree.
            if (RemovedEdges.Contains(TravelledEdge))
            {
                ChildNodes?.Clear();
                return false;
            }

            if (ChildNodes == null)
            {
                // First call only: a child is made for each unvisited neighbour whose first
                // connecting edge isn't removed. Visited is only read here; the root marks leaves
                // after the whole layer, so two nodes in one layer can both reach the same vertex.
                ChildNodes = Graph.GetAdjacentVertexes(NodeVertex)
                    .Where(v => !Visited[v] && !RemovedEdges.Contains(Graph.GetFirstEdgeOrDefault(NodeVertex, v)))
                    .Select(v => new BreadthFirstSearchNode<TVertex, TEdge>(Graph, v, Visited, PathDictionary, NodeVertex, RemovedEdges))
                    .ToList();

                // A node with no such neighbours returns false and is removed by its parent at
                // once.
                return ChildNodes.Any();
            }

            var childTreesChanged = false;
            // Iterates a copy so dead children can be removed from ChildNodes inside the loop.
            foreach (var childNode in ChildNodes.ToArray())
            {
                if (childNode.TraverseNextLayer())
                    childTreesChanged = true;
                else
                    ChildNodes.Remove(childNode);
            }

            return childTreesChanged;
        }

        public IEnumerable<TVertex> GetLeafVerticies()
        {
            // Null ChildNodes means the node was just created and is itself a leaf; an empty list
            // yields no leaves.
            return ChildNodes == null ? new[] {NodeVertex} : ChildNodes.SelectMany(x => x.GetLeafVerticies());
        }

        public IEnumerable<IEnumerable<TVertex>> GetPathsForLeafVertex(TVertex vertex)
        {
            // Returns every path stored in this branch for the vertex, not only the one through
            // this node.
            return PathDictionary[vertex];
        }
    }
}
