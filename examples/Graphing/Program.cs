/*
 * Builds a small undirected graph whose vertices and edge labels are strings, then runs three
 * graph-library steps on that same graph object in order and prints each result, so the later two
 * steps see the graph after bridge removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoFen.GraphingUtilities;

// Two triangles joined by one bridge: remove the bridge, list the components, print the cycles.
var graph = UndirectedGraph.Create<string, string>();
// Each edge's label is its endpoints' names joined, so the edge linking the two triangles is
// labelled CD.
foreach (var (a, b) in new[] { ("A", "B"), ("B", "C"), ("C", "A"), ("C", "D"), ("D", "E"), ("E", "F"), ("F", "D") })
    graph.AddEdge(a, b, a + b);

graph.RemoveBridges();
Console.WriteLine("Edges without bridges: " + string.Join(" ", graph.Edges));

foreach (var component in graph.GetStronglyConnectedComponents())
    Console.WriteLine("Component: " + string.Join(" ", component.Vertexes));

AStarSearch.Create<string, string>().Search(graph, new HashSet<string>(), cycles =>
{
    foreach (var cycle in cycles)
        Console.WriteLine("Cycle: " + string.Join("-", cycle));
});
