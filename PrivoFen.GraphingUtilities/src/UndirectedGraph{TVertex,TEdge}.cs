/*
 * Stores an undirected multigraph as a dictionary from each vertex to its list of adjacency
 * entries. Each edge is listed under both ends, and a vertex is a key only while its list is
 * non-empty. Adding appends an entry to both lists; removal takes the first entry for the given
 * neighbour from each list and drops any vertex left empty. Neighbour and edge matching compares
 * references. Bridge removal and component splitting are passed to the solver classes, and Clone
 * gives new lists so a copy can be cut down without changing the source.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoFen.GraphingUtilities.Solvers;

namespace PrivoFen.GraphingUtilities
{
    internal class UndirectedGraph<TVertex, TEdge> : IUndirectedGraph<TVertex, TEdge>
        where TEdge : class
        where TVertex : class
    {
        /// <summary>
        /// Keys use TVertex's default equality, while the neighbour matches below compare
        /// references; the two agree only when TVertex keeps reference equality.
        /// </summary>
        private readonly Dictionary<TVertex, List<AdjacencyInfo<TVertex, TEdge>>> _adjacencyList;

        public UndirectedGraph()
        {
            _adjacencyList = new Dictionary<TVertex, List<AdjacencyInfo<TVertex, TEdge>>>();
        }

        /// <summary>
        /// Takes the given dictionary as its own storage without copying it, so callers pass one
        /// built just for the new graph.
        /// </summary>
        private UndirectedGraph(Dictionary<TVertex, List<AdjacencyInfo<TVertex, TEdge>>> cloneSource)
        {
            _adjacencyList = cloneSource;
        }

        /// <summary>
        /// Example: one edge a-b, with a indexed 0 and b indexed 1, sets [0][1] and [1][0];
        /// parallel edges collapse into one true value.
        /// </summary>
        public bool[][] CreateAdjacencyMatrix()
        {
            var matrix = new bool[_adjacencyList.Count][];
            var index = 0;
            // Indexes run from 0 to n-1 in key enumeration order, the same order Vertexes returns
            // while the graph is unchanged.
            var vertexIndexDictionary = _adjacencyList.Keys
                .ToDictionary(vertex => vertex, vertex => index++);
            foreach (var pair in _adjacencyList)
            {
                var vertexIndex = vertexIndexDictionary[pair.Key];
                matrix[vertexIndex] = new bool[_adjacencyList.Count];

                foreach (var adjacencyInfo in pair.Value)
                {
                    var adjacentVertexIndex = vertexIndexDictionary[adjacencyInfo.AdjacentVertex];
                    matrix[vertexIndex][adjacentVertexIndex] = true;
                }
            }

            return matrix;
        }

        public bool AreVertexesAdjacent(TVertex vertex1, TVertex vertex2)
        {
            if (!_adjacencyList.ContainsKey(vertex1))
                return false;

            var adjacencyInfos = _adjacencyList[vertex1];

            return adjacencyInfos.Any(adjacencyInfo => ReferenceEquals(adjacencyInfo.AdjacentVertex, vertex2));
        }

        public IEnumerable<TVertex> GetAdjacentVertexes(TVertex vertex)
        {
            if (!_adjacencyList.ContainsKey(vertex))
                return Enumerable.Empty<TVertex>();

            var adjacencyInfos = _adjacencyList[vertex];

            // The sequence reads the live list lazily and yields a neighbour once per parallel
            // edge, so callers that edit the graph while enumerating must copy it first.
            return adjacencyInfos.Select(adjacencyInfo => adjacencyInfo.AdjacentVertex);
        }

        public IEnumerable<TEdge> GetEdges(TVertex vertex)
        {
            if (!_adjacencyList.ContainsKey(vertex))
                return Enumerable.Empty<TEdge>();

            var adjacencyInfos = _adjacencyList[vertex];

            return adjacencyInfos.Select(adjacencyInfo => adjacencyInfo.ConnectingEdge);
        }

        public TEdge GetFirstEdgeOrDefault(TVertex vertex1, TVertex vertex2)
        {
            if (!_adjacencyList.ContainsKey(vertex1))
                return null;

            // A missing vertex1, or no adjacency to vertex2, gives null.
            var adjacencyInfo = _adjacencyList[vertex1].FirstOrDefault(info => ReferenceEquals(info.AdjacentVertex, vertex2));

            return adjacencyInfo?.ConnectingEdge;
        }

        public IReadOnlyList<TEdge> Edges
        {
            get
            {
                // Each edge is stored twice, and Distinct, by TEdge's default equality, folds the
                // pair into one entry; the list is rebuilt on every access.
                return _adjacencyList.Values
                    .SelectMany(adjacencyInfos => adjacencyInfos.Select(adjacencyInfo => adjacencyInfo.ConnectingEdge))
                    .Distinct()
                    .ToArray();
            }
        }

        /// <summary>
        /// AddEdge(v, v) puts two entries for v in its own list.
        /// </summary>
        public void AddEdge(TVertex vertex1, TVertex vertex2, TEdge edge)
        {
            AddAdjacency(vertex1, vertex2, edge);
            AddAdjacency(vertex2, vertex1, edge);
        }

        /// <summary>
        /// Removes one adjacency in each direction, matched by neighbour, so with parallel edges
        /// the first listed one goes.
        /// </summary>
        public void RemoveFirstEdge(TVertex vertex1, TVertex vertex2)
        {
            RemoveAdjacency(vertex1, vertex2);
            RemoveAdjacency(vertex2, vertex1);
        }

        public void RemoveFirstEdge(TEdge edge)
        {
            TVertex vertex1 = default(TVertex);
            TVertex vertex2 = default(TVertex);
            var found = false;

            foreach (var pair in _adjacencyList)
            {
                foreach (var adjacencyInfo in pair.Value)
                {
                    // There is no early exit: when several adjacencies hold the edge, the last one
                    // scanned sets the two ends.
                    if (!ReferenceEquals(adjacencyInfo.ConnectingEdge, edge))
                        continue;

                    vertex1 = pair.Key;
                    vertex2 = adjacencyInfo.AdjacentVertex;
                    found = true;
                }
            }

            if (!found)
                return;

            // The removal is matched by the two ends, not by the edge object, so it takes the
            // first adjacency between them.
            RemoveAdjacency(vertex1, vertex2);
            RemoveAdjacency(vertex2, vertex1);
        }

        public IReadOnlyList<TVertex> Vertexes
        {
            get { return _adjacencyList.Keys.ToArray(); }
        }

        public bool ContainsVertex(TVertex vertex)
        {
            return _adjacencyList.ContainsKey(vertex);
        }

        /// <summary>
        /// Every listed vertex must be a key, or the indexer throws. Only adjacencies with both
        /// ends in the subset are copied, and a vertex left with none is not a key.
        /// </summary>
        private UndirectedGraph<TVertex, TEdge> CreateSubGraph(IEnumerable<TVertex> vertexes)
        {
            var subset = new HashSet<TVertex>(vertexes);
            var adjacencyList = new Dictionary<TVertex, List<AdjacencyInfo<TVertex, TEdge>>>();
            foreach (var vertex in subset)
            {
                var adjacencyInfos = _adjacencyList[vertex].Where(info => subset.Contains(info.AdjacentVertex)).ToList();
                if (adjacencyInfos.Any())
                    adjacencyList.Add(vertex, adjacencyInfos);
            }

            return new UndirectedGraph<TVertex, TEdge>(adjacencyList);
        }

        public IUndirectedGraph<TVertex, TEdge> Clone(IEnumerable<TVertex> vertexes = null)
        {
            if (vertexes != null)
                return CreateSubGraph(vertexes);

            // New lists hold the same immutable AdjacencyInfo objects, so editing the copy's lists
            // leaves the source unchanged.
            var adjacencyList = _adjacencyList.ToDictionary(pair => pair.Key, pair => new List<AdjacencyInfo<TVertex, TEdge>>(pair.Value));

            return new UndirectedGraph<TVertex, TEdge>(new Dictionary<TVertex, List<AdjacencyInfo<TVertex, TEdge>>>(adjacencyList));
        }

        /// <summary>
        /// Deletes this graph's bridges in place through the solver.
        /// </summary>
        public void RemoveBridges()
        {
            BridgeSolver.RemoveBridges(this);
        }

        public IEnumerable<IUndirectedGraph<TVertex, TEdge>> GetStronglyConnectedComponents()
        {
            return StronglyConnectedComponentSolver.GetStronglyConnectedComponents(this);
        }

        public void Clear()
        {
            _adjacencyList.Clear();
        }

        private void RemoveAdjacency(TVertex vertex1, TVertex vertex2)
        {
            if (!_adjacencyList.ContainsKey(vertex1))
                return;

            var adjacencyInfos = _adjacencyList[vertex1];
            var adjacencyInfo = adjacencyInfos.FirstOrDefault(info => ReferenceEquals(info.AdjacentVertex, vertex2));

            if (adjacencyInfo == null)
                return;

            adjacencyInfos.Remove(adjacencyInfo);

            // An emptied list removes the vertex itself, so Vertexes, ContainsVertex and the
            // adjacency matrix no longer see it.
            if (!adjacencyInfos.Any())
                _adjacencyList.Remove(vertex1);
        }

        private void AddAdjacency(TVertex vertex1, TVertex vertex2, TEdge edge)
        {
            List<AdjacencyInfo<TVertex, TEdge>> adjacencyInfos;

            // The first adjacency for a vertex creates its key.
            if (!_adjacencyList.TryGetValue(vertex1, out adjacencyInfos))
            {
                adjacencyInfos = new List<AdjacencyInfo<TVertex, TEdge>>();
                _adjacencyList.Add(vertex1, adjacencyInfos);
            }

            adjacencyInfos.Add(new AdjacencyInfo<TVertex, TEdge>(edge, vertex2));
        }
    }
}
