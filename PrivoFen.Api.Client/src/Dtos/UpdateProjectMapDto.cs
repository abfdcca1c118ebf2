/*
 * Sets a project map's meters-per-pixel scale and center coordinate.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class UpdateProjectMapDto
    {
        public double MetersPerPixel { get; set; }
        public Coordinate CenterCoordinate { get; set; }
    }
}
