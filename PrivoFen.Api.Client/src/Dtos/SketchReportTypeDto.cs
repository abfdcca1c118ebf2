/*
 * Two sketch report kinds, serialized by member name through StringEnumConverter.
 */
namespace PrivoFen.Api.Client.Dtos
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum SketchReportTypeDto
    {
        FullSnap,
        HalfSnap
    }
}
