/*
 * Sketch order states, written to and read from JSON as member names rather than integers.
 */
namespace PrivoFen.Api.Client.Dtos
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum SketchOrderStatusDto
    {
        Cancelled,
        Complete,
        InProgress,
        Incomplete,
        Pending
    }
}
