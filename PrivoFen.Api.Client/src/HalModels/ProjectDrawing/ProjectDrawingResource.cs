/*
 * HAL resource for a project drawing: string ids and Version, with its faces, edges, vertices,
 * pins and measurements as plain models.
 */
using Hali.Pcl;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
{
    public class ProjectDrawingResource : HalResource
    {
        public string Id { get; set; }
        public string ProjectId { get; set; }
        public string Version { get; set; }
        public IList<Face> Faces { get; set; }
        public IList<Edge> Edges { get; set; }
        /// <summary>
        /// Named Vertexes here, not Vertices as in ProjectDrawingDto.
        /// </summary>
        public IList<Vertex> Vertexes { get; set; }
        public IList<Pin> Pins { get; set; }
        public Measurements Measurements { get; set; }
    }
}
