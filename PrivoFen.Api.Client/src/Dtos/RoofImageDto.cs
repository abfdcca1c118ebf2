/*
 * Pairs roof image bytes with a meters-per-pixel scale and a center coordinate.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class RoofImageDto
    {
        public double MetersPerPixel { get; set; }
        public Coordinate CenterCoordinate { get; set; }
        public byte[] Image { get; set; }
    }
}
