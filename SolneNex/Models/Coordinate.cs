/*
 * A geographic point in degrees with great-circle distance on a sphere of radius 6,371 km, and a
 * plain record of a scale line's screen geometry.
 */
using System;

namespace SolneNex.Models
{
    public class Coordinate
    {
        private const double EarthRadiusInMeters = 6371000;

        public Coordinate()
        {
        }

        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// Great-circle distance (haversine).
        /// </summary>
        public double DistanceInMetersFrom(Coordinate other)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            // Differences are turned into radians before the haversine terms are built.
            var dLatitude = Radians(other.Latitude - Latitude);
            var dLongitude = Radians(other.Longitude - Longitude);
            var a = Math.Pow(Math.Sin(dLatitude / 2), 2) + Math.Cos(Radians(Latitude)) * Math.Cos(Radians(other.Latitude)) * Math.Pow(Math.Sin(dLongitude / 2), 2);
            // Min(1, ...) keeps Asin in range when rounding pushes the root just past 1. For
            // example, points 0.001° of latitude apart give 6,371,000 × 1.745e-5 ≈ 111 m.
            return 2 * EarthRadiusInMeters * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }

    /// <summary>
    /// A scale line on the screen, in pixels, with its label and the length it stands for.
    /// </summary>
    public class MapScaleLine
    {
        /// <summary>
        /// Screen pixels. A line starts with equal start and end X until the scaled Create
        /// stretches the end.
        /// </summary>
        public int LineStartX { get; set; }
        public int LineStartY { get; set; }
        public int LineEndX { get; set; }
        public int LineEndY { get; set; }
        public float LineHeight { get; set; }
        public int LabelX { get; set; }
        public int LabelY { get; set; }
        public string LabelText { get; set; }
        public bool ShowLabel { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// The ground length the line stands for, in feet.
        /// </summary>
        public double LineLengthInFeet { get; set; }
    }
}
