/*
 * Response model of a face: integer pitch, face types and edge ids, as in FaceDto.
 */
namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
{
    public class Face
    {
        public int Id { get; set; }
        public int Pitch { get; set; }
        public System.Collections.Generic.IList<FaceType> FaceTypes { get; set; }
        public System.Collections.Generic.IList<int> EdgeIds { get; set; }
    }
}
