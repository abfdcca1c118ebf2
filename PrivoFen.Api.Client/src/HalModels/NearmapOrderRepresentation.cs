/*
 * One imagery order for a project: CenterPoint is a GeoJSON.Net Point and ZoomLevel a double,
 * unlike ProjectResource, which keeps its map center as two separate doubles.
 */
using GeoJSON.Net.Geometry;
using Hali.Pcl;
using System;

namespace PrivoFen.Api.Client.HalModels
{
    public class NearmapOrderRepresentation : HalResource
    {
        public int Id { get; set; }
        public byte[] Version { get; set; }
        public int UserId { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public Point CenterPoint { get; set; }
        public long OrganizationId { get; set; }
        public double ZoomLevel { get; set; }
        public string ProjectId { get; set; }
    }
}
