/*
 * Supplies ElementaryCyclesSearch with one component per call. The graph is first cut down to
 * indexes at or above the given node. Tarjan's pass then collects components of two or more
 * vertexes, and the one holding the smallest index is returned as an adjacency list together with
 * that index. The working arrays are rebuilt on each call while the original list stays untouched.
 * A null result means no such component remains, which ends the cycle search.
 */
using System;
using System.Collections.Generic;

namespace PrivoFen.GraphingUtilities.CycleFinders.DepthFirst.Johnson
{
    internal class StrongConnectedComponents
    {
        private readonly int[][] _adjListOriginal;
        /// <summary>
        /// The current subgraph: rows below the start node are null and edges into them are
        /// dropped.
        /// </summary>
        private int[][] _adjList;
        /// <summary>
        /// Smallest visit number reachable from a vertex's subtree through one edge to a vertex
        /// still on the stack.
        /// </summary>
        private int[] _lowlink;
        private int[] _number;
        private int _sccCounter;
        private bool[] _visited;
        private List<List<int>> _currentSccs;
        private List<int> _stack;

        public StrongConnectedComponents(int[][] adjList)
        {
            _adjListOriginal = adjList;
        }

        // get next adjacency list
        public SccResult GetAdjacencyList(int node)
        {
            _visited = new bool[_adjListOriginal.Length];
            _lowlink = new int[_adjListOriginal.Length];
            _number = new int[_adjListOriginal.Length];
            _stack = new List<int>();
            _currentSccs = new List<List<int>>();
            MakeAdjListSubgraph(node);
            for (var w = node; w < _adjListOriginal.Length; w++)
            {
                if (_visited[w])
                    continue;

                GetStrongConnectedComponents(w);
                var lowestIdComponent = GetLowestIdComponent();
                // Example: from node 0, a lowest component {2, 3} holds neither 0 nor 1, so the
                // search restarts at 1; there the component holds 2, so it is returned with lowest
                // id 2.
                if (lowestIdComponent != null && !lowestIdComponent.Contains(node) && !lowestIdComponent.Contains(node+1))
                {
                    // delete nodes under the minimum id of scs that do not cotain node and node+1.
					// There should be no cycles involving the min id and lower id nodes if not contains Node
                    return GetAdjacencyList(node + 1);
                }
                
                // When the walk from w found no component of two or more vertexes, this yields
                // null and the loop tries the next unvisited index.
                var adjList = GetAdjList(lowestIdComponent);
                if (adjList != null)
                {
                    // The first index with an in-component edge becomes the lowest node id handed
                    // to the cycle search.
                    for (var i = 0; i < _adjListOriginal.Length; i++)
                    {
                        if (adjList[i].Count > 0)
                            return new SccResult(adjList, i);
                    }
                }
            }

            return null;
        }

        private void MakeAdjListSubgraph(int node)
        {
            _adjList = new int[_adjListOriginal.Length][];
            for (var i = node; i < _adjList.Length; i++)
            {
                var edgesList = new List<int>();
                for (var j = 0; j < _adjListOriginal[i].Length; j++)
                {
                    // Keep only targets at or above node, so lower vertexes are excluded from
                    // every component found in this call.
                    if (_adjListOriginal[i][j] >= node)
                        edgesList.Add(_adjListOriginal[i][j]);
                }

                if (edgesList.Count > 0)
                {
                    _adjList[i] = new int[edgesList.Count];
                    for (var j = 0; j < edgesList.Count; j++)
                        _adjList[i][j] = edgesList[j];
                }
                else
                {
                    _adjList[i] = new int[0];
                }
            }
        }

        private List<int> GetLowestIdComponent()
        {
            // Start above every valid index so that any vertex in a collected component beats it;
            // the result is null when none was collected.
            var lowestNode = _adjList.Length;
            List<int> targetScc = null;
            foreach (var scc in _currentSccs)
            {
                foreach (var node in scc)
                {
                    if (node >= lowestNode)
                        continue;

                    targetScc = scc;
                    lowestNode = node;
                }
            }
            return targetScc;
        }

        // Get adjacency list of subgraph of cluster nodes
        private List<int>[] GetAdjList(ICollection<int> nodes)
        {
            // The result covers the whole index range, and only edges between members of nodes are
            // copied, so every other row stays empty.
            List<int>[] adjList;
            if (nodes == null)
                return null;

            adjList = new List<int>[_adjList.Length];
            for (var i = 0; i < adjList.Length; i++)
                adjList[i] = new List<int>();
            foreach (var node in nodes)
            {
                for (var i = 0; i < _adjList[node].Length; i++)
                {
                    var edge = _adjList[node][i];
                    if (nodes.Contains(edge))
                        adjList[node].Add(edge);
                }
            }
            return adjList;
        }

        private void GetStrongConnectedComponents(int root)
        {
            _sccCounter = _sccCounter + 1;
            _lowlink[root] = _sccCounter;
            _number[root] = _sccCounter;
            _visited[root] = true;
            _stack.Add(root);

            for (var i = 0; i < _adjList[root].Length; i++)
            {
                var w = _adjList[root][i];
                if (!_visited[w])
                {
                    GetStrongConnectedComponents(w);
                    _lowlink[root] = Math.Min(_lowlink[root], _lowlink[w]);
                }
                else if (_number[w] < _number[root])
                {
                    // A visited vertex that is off the stack already belongs to a finished
                    // component and must not lower lowlink.
                    if (_stack.Contains(w))
                        _lowlink[root] = Math.Min(_lowlink[root], _number[w]);
                }
            }
            // Root heads a component: pop the stack down to and including root to collect it.
            if (_lowlink[root] == _number[root] && _stack.Count > 0)
            {
                int w;
                var scc = new List<int>();
                do
                {
                    w = _stack[_stack.Count - 1];
                    _stack.RemoveAt(_stack.Count - 1);
                    scc.Add(w);
                } while (_number[w] > _number[root]);
                // Single vertexes are dropped, so only components of two or more vertexes reach
                // the cycle search.
                if (scc.Count > 1)
                    _currentSccs.Add(scc);
            }
        }
    }
}
