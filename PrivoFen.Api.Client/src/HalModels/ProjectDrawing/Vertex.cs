/*
 * Plain drawing vertex: integer id and float X and Y.
 */
namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
{
    public class Vertex
    {
        public int Id { get; set; }
        public float XCoordinate { get; set; }
        public float YCoordinate { get; set; }
    }
}
