/*
 * Face kinds serialized by name; Normal is 0 here but 1 in HalModels.FaceType.
 */
namespace PrivoFen.Api.Client.Dtos
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum FaceTypeDto
    {
        Normal,
        Dormer,
        Removed,
        TwoStory,
        TwoLayer,
        LowSlope
    }
}
