/*
 * Outgoing drawing edge: its id, the ids of its start and end vertices, a type and subtypes.
 */
using PrivoFen.Api.Client.HalModels.ProjectDrawing;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.Dtos
{
    public class EdgeDto
    {
        public int Id { get; set; }

        public int StartVertexId { get; set; }

        public int EndVertexId { get; set; }

        public EdgeTypeDto EdgeType { get; set; }

        public IList<EdgeSubTypeDto> EdgeSubTypes { get; set; }
    }
}
