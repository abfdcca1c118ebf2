/*
 * Outgoing drawing face: integer pitch, face types, and the ids of the edges it uses.
 */
using PrivoFen.Api.Client.HalModels.ProjectDrawing;
using System.Collections.Generic;

namespace PrivoFen.Api.Client.Dtos
{
    public class FaceDto
    {
        public int Id { get; set; }

        public int Pitch { get; set; }

        public IList<FaceTypeDto> FaceTypes { get; set; }

        public IList<int> EdgeIds { get; set; }
    }
}
