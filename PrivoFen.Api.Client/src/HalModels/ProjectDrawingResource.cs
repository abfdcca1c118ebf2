/*
 * A project's drawing as faces, edges, vertices and pins, plus its measurements and a nullable
 * Scalor, which ProjectResource also carries; Version is a string.
 */
using Hali.Pcl;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels
{
    public class ProjectDrawingResource : HalResource
    {
        public string Version { get; set; }
        public IList<Face> Faces { get; set; }
        public IList<Edge> Edges { get; set; }
        public IList<Vertex> Vertices { get; set; }
        public IList<Pin> Pins { get; set; }
        public ProjectMeasurements Measurements { get; set; }
        public double? Scalor { get; set; }
    }
}
