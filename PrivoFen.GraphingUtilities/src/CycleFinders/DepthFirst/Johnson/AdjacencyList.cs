/*
 * Turns a boolean adjacency matrix into a jagged array where row r lists, in ascending order, each
 * column index that is true in that row.
 */
using System.Collections.Generic;

namespace PrivoFen.GraphingUtilities.CycleFinders.DepthFirst.Johnson
{
    internal static class AdjacencyList
    {
        public static int[][] Create(bool[][] adjacencyMatrix)
        {
            var result = new int[adjacencyMatrix.Length][];

            for (var row = 0; row < adjacencyMatrix.Length; row++)
            {
                var adjacencyList = new List<int>();

                for (var col = 0; col < adjacencyMatrix[row].Length; col++)
                    if (adjacencyMatrix[row][col])
                        adjacencyList.Add(col);

                // Example: row [false, true, true] becomes [1, 2], and a row with no true entry
                // becomes an empty array, never null.
                result[row] = new int[adjacencyList.Count];

                for (var i = 0; i < adjacencyList.Count; i++)
                    result[row][i] = adjacencyList[i];
            }

            return result;
        }
    }
}
