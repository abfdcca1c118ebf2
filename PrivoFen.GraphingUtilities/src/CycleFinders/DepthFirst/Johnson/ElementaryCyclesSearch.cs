/*
 * Enumerates the elementary cycles of a directed graph given as a boolean matrix, in Johnson's
 * style. For a start index, StrongConnectedComponents yields the strongly connected piece holding
 * the lowest index at or above it. A blocking depth-first search from that lowest index then
 * records each path that returns to it. Cycle positions map to graphNodes by index, so the matrix
 * and the list must share one order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PrivoFen.GraphingUtilities.CycleFinders.DepthFirst.Johnson
{
    internal class ElementaryCyclesSearch<TVertex>
    {
        private readonly int[][] _adjList;
        /// <summary>
        /// Per vertex, the vertexes that must be freed when it is unblocked; a vertex joins a
        /// neighbour's list when its own search finds no cycle.
        /// </summary>
        private List<int>[] _b;
        private bool[] _blocked;
        private List<List<TVertex>> _cycles;
        private readonly IList<TVertex> _graphNodes;
        private List<int> _stack;

        public ElementaryCyclesSearch(bool[][] matrix, IList<TVertex> graphNodes)
        {
            _graphNodes = graphNodes;
            _adjList = AdjacencyList.Create(matrix);
        }

        public IList<IList<TVertex>> GetElementaryCycles()
        {
            _cycles = new List<List<TVertex>>();
            _blocked = new bool[_adjList.Length];
            _b = new List<int>[_adjList.Length];
            _stack = new List<int>();

            var sccFinder = new StrongConnectedComponents(_adjList);
            var startNode = 0;
            SccResult sccResult;

            while ((sccResult = sccFinder.GetAdjacencyList(startNode)) != null)
            {
                var scc = sccResult.GetAdjList();

                if (scc == null)
                    break;

                // Continue from the lowest index that has edges in this component, skipping
                // indexes that have none.
                startNode = sccResult.GetLowestNodeId();

                for (var i = 0; i < scc.Length; i++)
                {
                    if (scc[i] == null || scc[i].Count <= 0)
                        continue;

                    _blocked[i] = false;
                    _b[i] = new List<int>();
                }

                FindCycles(startNode, startNode, scc);

                // Later rounds exclude the index just searched, since every cycle through it has
                // been recorded.
                startNode++;
            }

            return _cycles.Cast<IList<TVertex>>().ToArray();
        }

        private bool FindCycles(int v, int s, IReadOnlyList<IList<int>> adjList)
        {
            var f = false;

            _stack.Add(v);
            _blocked[v] = true;

            for (var i = 0; i < adjList[v].Count; i++)
            {
                var element = adjList[v][i];

                // A count above two means the path holds at least three vertexes, so the two
                // directions of one undirected edge never count as a cycle.
                if (element == s && _stack.Count > 2)
                {
                    var cycle = _stack.Select(index => _graphNodes[index]).ToList();
                    _cycles.Add(cycle);
                    f = true;
                }
                else if (!_blocked[element])
                {
                    if (FindCycles(element, s, adjList))
                        f = true;
                }
            }

            // Without a cycle, v stays blocked and waits in each neighbour's list; it is freed
            // only once one of those neighbours is unblocked.
            if (f)
            {
                Unblock(v);
            }
            else
            {
                for (var i = 0; i < adjList[v].Count; i++)
                {
                    var w = adjList[v][i];
                    if (!_b[w].Contains(v))
                        _b[w].Add(v);
                }
            }

            _stack.Remove(v);

            return f;
        }

        private void Unblock(int node)
        {
            _blocked[node] = false;
            var bNode = _b[node];
            while (bNode.Count > 0)
            {
                var w = bNode[0];
                bNode.RemoveAt(0);
                if (_blocked[w])
                    Unblock(w);
            }
        }
    }
}
