/*
 * Immutable record of one end's view of an undirected edge: the edge object and the neighbour it
 * leads to.
 */
namespace PrivoFen.GraphingUtilities
{
    internal class AdjacencyInfo<TVertex, TEdge>
        where TVertex : class
        where TEdge : class
    {
        public AdjacencyInfo(TEdge connectingEdge, TVertex adjacentVertex)
        {
            ConnectingEdge = connectingEdge;
            AdjacentVertex = adjacentVertex;
        }

        public TEdge ConnectingEdge { get; }

        public TVertex AdjacentVertex { get; }
    }
}
