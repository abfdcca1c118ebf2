/*
 * Names edge kinds for JSON; the converter writes each member's name, so renaming a member changes
 * the serialized text.
 */
namespace PrivoFen.Api.Client.Dtos
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum EdgeTypeDto
    {
        Unknown,
        Eave,
        Rake,
        Ridge,
        Hip,
        Valley,
        Step,
        Wall,
        PitchChange
    }
}
