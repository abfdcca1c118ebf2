/*
 * Carries one component from StrongConnectedComponents: an adjacency list spanning the full index
 * range, where only the component's vertexes have edges, and the lowest index that has edges.
 */
using System.Collections.Generic;

namespace PrivoFen.GraphingUtilities.CycleFinders.DepthFirst.Johnson
{
    internal class SccResult
    {
        private readonly List<int>[] _adjList;
        private readonly int _lowestNodeId;

        public SccResult(List<int>[] adjList, int lowestNodeId)
        {
            _adjList = adjList;
            _lowestNodeId = lowestNodeId;
        }

        public List<int>[] GetAdjList()
        {
            return _adjList;
        }

        public int GetLowestNodeId()
        {
            return _lowestNodeId;
        }
    }
}
