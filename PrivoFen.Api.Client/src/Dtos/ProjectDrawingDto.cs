/*
 * Whole drawing sent to the API: vertices, edges, faces, pins and measurements. Edges point to
 * vertices, and faces to edges, by integer id.
 */
namespace PrivoFen.Api.Client.Dtos
{
    using PrivoFen.Api.Client.HalModels.ProjectDrawing;
    using System.Collections.Generic;

    public class ProjectDrawingDto
    {
        public IList<VertexDto> Vertices { get; set; }
        public IList<EdgeDto> Edges { get; set; }
        public IList<FaceDto> Faces { get; set; }
        public IList<PinDto> Pins { get; set; }
        public MeasurementsDto Measurements { get; set; }
    }
}
