/*
 * Public factory that returns a new cycle search as its interface, so the implementing class can
 * stay internal.
 */
namespace PrivoFen.GraphingUtilities
{
    public static class AStarSearch
    {
        public static IAStarCycleSearch<TVertex, TEdge> Create<TVertex, TEdge>()
            where TEdge : class
            where TVertex : class
        {
            return new AStarCycleSearch<TVertex, TEdge>();
        }
    }
}
