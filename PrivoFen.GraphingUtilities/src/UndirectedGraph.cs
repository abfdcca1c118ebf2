/*
 * Public factory returning an empty undirected graph as its interface, so the implementation can
 * stay internal.
 */
namespace PrivoFen.GraphingUtilities
{
    public static class UndirectedGraph
    {
        public static IUndirectedGraph<TVertex, TEdge> Create<TVertex, TEdge>()
            where TEdge : class
            where TVertex : class
        {
            return new UndirectedGraph<TVertex, TEdge>();
        }
    }
}
