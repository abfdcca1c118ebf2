/*
 * Holds one geographic point as double latitude and longitude.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class Coordinate
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
