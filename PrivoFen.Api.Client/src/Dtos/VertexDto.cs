/*
 * One drawing vertex: integer id and float X and Y position.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class VertexDto
    {
        public int Id { get; set; }
        public float XCoordinate { get; set; }
        public float YCoordinate { get; set; }
    }
}
