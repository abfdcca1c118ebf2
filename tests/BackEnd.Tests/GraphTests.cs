/*
 * Checks an undirected graph library with small vertex and edge classes that compare by reference.
 * Ring builds closed loops, which can be chained into one graph, and Cycles collects everything
 * the cycle search reports while skipping a given set of edges. The tests cover adding, querying,
 * cloning and removing, bridge removal, splitting into components, and cycle search on short and
 * long loops.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoFen.GraphingUtilities;
using Xunit;

namespace BackEnd.Tests
{
    public class GraphTests
    {
        /// <summary>
        /// No Equals override, so graphs match vertices by reference; ToString gives readable
        /// assertion messages.
        /// </summary>
        private sealed class V { public string Name; public override string ToString() => Name; }
        private sealed class E { public string Name; }

        /// <summary>
        /// Each character of names becomes one vertex, in order.
        /// </summary>
        private static V[] Vs(string names) => names.Select(c => new V { Name = c.ToString() }).ToArray();

        /// <summary>
        /// Links v[from+i] to v[from+(i+1)%count], so the last edge wraps back to v[from]; from 4
        /// with count 4 gives EF, FG, GH and HE.
        /// </summary>
        private static IUndirectedGraph<V, E> Ring(V[] v, int from, int count, IUndirectedGraph<V, E> graph = null)
        {
            // A graph passed in gets the new ring added to it, which is how two squares share one
            // graph.
            graph = graph ?? UndirectedGraph.Create<V, E>();
            for (var i = 0; i < count; i++)
                graph.AddEdge(v[from + i], v[from + (i + 1) % count], new E { Name = v[from + i].Name + v[from + (i + 1) % count].Name });
            return graph;
        }

        private static List<IList<V>> Cycles(IUndirectedGraph<V, E> graph, HashSet<E> removed)
        {
            var found = new List<IList<V>>();
            // The callback may be called more than once, so every batch of cycles is appended.
            AStarSearch.Create<V, E>().Search(graph, removed, cycles => found.AddRange(cycles));
            return found;
        }

        [Fact]
        public void G1_BuildAndQueryATriangleWithAPendantEdge()
        {
            var v = Vs("ABCD");
            var graph = Ring(v, 0, 3);
            var pendant = new E();
            // Triangle ABC plus an edge CD hanging off it: four vertices, four edges, and C has
            // three neighbours.
            graph.AddEdge(v[2], v[3], pendant);

            Assert.Equal(4, graph.Vertexes.Count);
            Assert.Equal(4, graph.Edges.Count);
            Assert.True(graph.AreVertexesAdjacent(v[3], v[2]));
            Assert.False(graph.AreVertexesAdjacent(v[0], v[3]));
            Assert.Equal(new[] { v[0], v[1], v[3] }, graph.GetAdjacentVertexes(v[2]).OrderBy(x => x.Name));
            // Lookup works with the two endpoints in either order.
            Assert.Same(pendant, graph.GetFirstEdgeOrDefault(v[3], v[2]));
            Assert.Equal(3, graph.GetEdges(v[2]).Count());

            var matrix = graph.CreateAdjacencyMatrix();
            // Matrix rows follow the order of Vertexes, so indexes are taken from that same order.
            var index = graph.Vertexes.Select((x, i) => (x, i)).ToDictionary(p => p.x, p => p.i);
            Assert.True(matrix[index[v[2]]][index[v[3]]] && matrix[index[v[3]]][index[v[2]]]);
            Assert.False(matrix[index[v[0]]][index[v[3]]]);

            var clone = graph.Clone();
            // The clone is independent: removing an edge here leaves the clone at four edges.
            graph.RemoveFirstEdge(pendant);
            Assert.Equal(4, clone.Edges.Count);
            Assert.Equal(3, graph.Edges.Count);

            graph.Clear();
            Assert.Empty(graph.Vertexes);
            Assert.True(clone.ContainsVertex(v[3]));
        }

        [Fact]
        public void G2_RemoveBridgesLeavesOnlyEdgesOnCycles()
        {
            var v = Vs("ABCDEFGH");
            // Two squares, ABCD and EFGH, joined by DE, which lies on no cycle and is the only
            // bridge.
            var graph = Ring(v, 4, 4, Ring(v, 0, 4));
            graph.AddEdge(v[3], v[4], new E());

            graph.RemoveBridges();

            // Only DE is removed, so nine edges become eight; D and E keep their square edges, so
            // no vertex is dropped.
            Assert.Equal(8, graph.Edges.Count);
            Assert.False(graph.AreVertexesAdjacent(v[3], v[4]));
            Assert.Equal(8, graph.Vertexes.Count);

            var pair = UndirectedGraph.Create<V, E>();
            pair.AddEdge(v[0], v[1], new E());
            // Two parallel AB edges form a cycle, so neither is a bridge; BC is, and it is the one
            // removed.
            pair.AddEdge(v[0], v[1], new E());
            pair.AddEdge(v[1], v[2], new E());
            pair.RemoveBridges();
            Assert.Equal(2, pair.Edges.Count);
            Assert.False(pair.AreVertexesAdjacent(v[1], v[2]));
        }

        [Fact]
        public void G3_ConnectedComponentsOfTwoSquaresWithoutTheirBridge()
        {
            var v = Vs("ABCDEFGH");
            var graph = Ring(v, 4, 4, Ring(v, 0, 4));
            graph.AddEdge(v[3], v[4], new E());
            // While DE joins them, the two squares form a single component.
            Assert.Single(graph.GetStronglyConnectedComponents());

            graph.RemoveBridges();
            var components = graph.GetStronglyConnectedComponents().ToArray();

            Assert.Equal(2, components.Length);
            Assert.All(components, c => Assert.Equal(4, c.Edges.Count));
            Assert.Contains(components, c => c.ContainsVertex(v[0]) && c.ContainsVertex(v[3]) && !c.ContainsVertex(v[4]));
        }

        [Fact]
        public void G4_CycleSearchFindsTheSquareUnlessAnEdgeIsRemoved()
        {
            var v = Vs("ABCD");
            var graph = Ring(v, 0, 4);

            var found = Cycles(graph, new HashSet<E>());
            Assert.NotEmpty(found);
            Assert.All(found, cycle => Assert.Equal(v.ToHashSet(), cycle.ToHashSet()));

            // Without AB the square has no cycle left, so nothing is reported.
            Assert.Empty(Cycles(graph, new HashSet<E>(new[] { graph.GetFirstEdgeOrDefault(v[0], v[1]) })));

            // An odd loop's joining edge counts as removed too.
            var triangle = Ring(v, 0, 3);
            // With no edge removed, the triangle is found as a cycle.
            Assert.NotEmpty(Cycles(triangle, new HashSet<E>()));
            Assert.Empty(Cycles(triangle, new HashSet<E>(new[] { triangle.GetFirstEdgeOrDefault(v[1], v[2]) })));
        }

        [Fact]
        public void RemovingTheLastEdgeOfAVertexDropsIt()
        {
            var v = Vs("ABC");
            var graph = UndirectedGraph.Create<V, E>();
            graph.AddEdge(v[0], v[1], new E());
            graph.AddEdge(v[1], v[2], new E());

            // C's only edge goes, so C leaves the graph; B stays through its edge to A.
            graph.RemoveFirstEdge(v[2], v[1]);

            Assert.False(graph.ContainsVertex(v[2]));
            Assert.Equal(new[] { v[0], v[1] }, graph.Vertexes.OrderBy(x => x.Name));
        }

        [Fact]
        public void ParallelEdgesAreKeptAndRemovedOneAtATime()
        {
            var v = Vs("AB");
            var graph = UndirectedGraph.Create<V, E>();
            var first = new E();
            graph.AddEdge(v[0], v[1], first);
            // The second edge is added with its endpoints reversed and is still kept as a separate
            // parallel edge.
            graph.AddEdge(v[1], v[0], new E());

            Assert.Equal(2, graph.Edges.Count);
            Assert.Same(first, graph.GetFirstEdgeOrDefault(v[1], v[0]));

            // Only one of the two parallel edges is removed, so A and B stay adjacent.
            graph.RemoveFirstEdge(v[0], v[1]);
            Assert.Single(graph.Edges);
            Assert.True(graph.AreVertexesAdjacent(v[0], v[1]));
        }

        [Fact]
        public void SubsetCloneHoldsOnlyTheGivenVertexesAndLeavesTheSourceAlone()
        {
            var v = Vs("ABCDEFGH");
            var graph = Ring(v, 4, 4, Ring(v, 0, 4));
            graph.AddEdge(v[3], v[4], new E());

            // Keeps only edges whose endpoints are both in the subset, so the four square edges
            // remain and DE is dropped.
            var clone = graph.Clone(v.Take(4));

            Assert.Equal(4, clone.Edges.Count);
            Assert.DoesNotContain(v[4], clone.GetAdjacentVertexes(v[3]));
            Assert.Equal(4, clone.CreateAdjacencyMatrix().Length);
            Assert.NotEmpty(Cycles(clone, new HashSet<E>()));

            clone.RemoveFirstEdge(v[0], v[1]);
            Assert.True(graph.AreVertexesAdjacent(v[0], v[1]));
            // The source still has all nine edges after the clone is changed.
            Assert.Equal(9, graph.Edges.Count);
        }

        [Fact]
        public void ALoopTooLongForTheBreadthFirstPassIsFoundByJohnsonsSearch()
        {
            var v = Enumerable.Range(0, 24).Select(i => new V { Name = "v" + i }).ToArray();
            var graph = Ring(v, 0, 24);

            var found = Cycles(graph, new HashSet<E>());

            Assert.NotEmpty(found);
            // The whole 24-vertex ring must be reported, each cycle exactly 24 long and covering
            // every vertex.
            Assert.All(found, cycle => Assert.Equal(24, cycle.Count));
            Assert.All(found, cycle => Assert.Equal(v.ToHashSet(), cycle.ToHashSet()));

            Assert.Empty(Cycles(graph, new HashSet<E>(new[] { graph.GetFirstEdgeOrDefault(v[0], v[1]) })));
        }
    }
}
