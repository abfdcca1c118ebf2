// Stand-in for the GeoJSON.Net package, which NuGet does not serve here: a GeoJSON Point made from
// a latitude and longitude, written and read by Newtonsoft.Json as {"type":"Point","coordinates":[lon,lat]}.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net
{
    /// <summary>
    /// Reads and writes a Point as a GeoJSON object.
    /// </summary>
    public class PointConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(Geometry.Point);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var position = ((Geometry.Point)value).Coordinates;
            new JObject
            {
                ["type"] = "Point",
                ["coordinates"] = new JArray(position.Longitude, position.Latitude)
            }.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var coordinates = (JArray)JObject.Load(reader)["coordinates"];
            return new Geometry.Point(new Geometry.Position((double)coordinates[1], (double)coordinates[0]));
        }
    }
}

namespace GeoJSON.Net.Geometry
{
    /// <summary>
    /// A position in degrees, given latitude first.
    /// </summary>
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    [JsonConverter(typeof(PointConverter))]
    public class Point
    {
        public Point(Position coordinates)
        {
            Coordinates = coordinates;
        }

        public Position Coordinates { get; }
    }
}
