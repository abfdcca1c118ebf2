/*
 * Measures a two-facet gable roof from pixel geometry: the facets and the edges joining them go to
 * ProjectMeasurementCalculator with a scale of 0.05 metres per pixel, and the squares, edge
 * lengths and suggested waste are printed.
 */
using System;
using System.Collections.Generic;
using PrivoFen.Measurements;

// A gable roof drawn at 0.05 metres per pixel: two 6/12 facets of 200 x 100 px meeting at a ridge.
var front = new Facet { Pitch = 6, FacetTypes = { FacetType.Normal }, Vertexes = { new Vertex(0, 0), new Vertex(200, 0), new Vertex(200, 100), new Vertex(0, 100) } };
var back = new Facet { Pitch = 6, FacetTypes = { FacetType.Normal }, Vertexes = { new Vertex(0, 100), new Vertex(200, 100), new Vertex(200, 200), new Vertex(0, 200) } };
// Each edge names the facets it borders; the ridge is the only one shared by both. At 0.05 m/px
// each eave and the ridge span 200 px, or 10 m.
var edges = new List<Edge>
{
    new Edge { EdgeType = EdgeType.Eave, Vertex1 = new Vertex(0, 0), Vertex2 = new Vertex(200, 0), Facets = { front } },
    new Edge { EdgeType = EdgeType.Eave, Vertex1 = new Vertex(0, 200), Vertex2 = new Vertex(200, 200), Facets = { back } },
    new Edge { EdgeType = EdgeType.Ridge, Vertex1 = new Vertex(0, 100), Vertex2 = new Vertex(200, 100), Facets = { front, back } },
    new Edge { EdgeType = EdgeType.Rake, Vertex1 = new Vertex(0, 0), Vertex2 = new Vertex(0, 200), Facets = { front } },
    new Edge { EdgeType = EdgeType.Rake, Vertex1 = new Vertex(200, 0), Vertex2 = new Vertex(200, 200), Facets = { back } }
};

var calculator = new ProjectMeasurementCalculator();
var result = calculator.Calculate(new List<Facet> { front, back }, edges, 0.05);
Console.WriteLine($"Measured squares: {result.MeasuredSquares:F2}, with 10% waste: {result.TotalSquares:F2}");
Console.WriteLine($"Eaves {result.Eaves:F1} ft, ridges {result.Ridges:F1} ft, rakes {result.Rakes:F1} ft");
// The same facets, edges and scale go in again for the waste suggestion.
Console.WriteLine($"Suggested waste: {calculator.CalculateSuggestedWaste(new List<Facet> { front, back }, edges, 0.05).SuggestedWastePercent}%");
