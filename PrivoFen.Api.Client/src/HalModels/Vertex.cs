/*
 * HAL resource vertex, separate from ProjectDrawing.Vertex, which is a plain class.
 */
using Hali.Pcl;

namespace PrivoFen.Api.Client.HalModels
{
    public class Vertex : HalResource
    {
        public int Id { get; set; }
        public float XCoordinate { get; set; }
        public float YCoordinate { get; set; }
    }
}
