/*
 * Nearmap order: a GeoJSON center Point, zoom level, project id, and whether organization credit
 * paid for it.
 */
using GeoJSON.Net.Geometry;

namespace PrivoFen.Api.Client.Dtos
{
    public class NearmapOrderDto
    {
        public Point CenterPoint { get; set; }
        public double ZoomLevel { get; set; }
        public string ProjectId { get; set; }
        public bool PaidWithOrganizationCredit { get; set; }
    }
}
