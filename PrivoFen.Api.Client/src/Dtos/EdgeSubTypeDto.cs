/*
 * Lists edge subtypes; StringEnumConverter makes Json.NET write and read them by member name, and
 * values start at 0, unlike HalModels.EdgeSubType.
 */
namespace PrivoFen.Api.Client.Dtos
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum EdgeSubTypeDto
    {
        IceWaterShield,
        RidgeVent,
        RakeEdge,
        EaveEdge,
        StepFlashing,
        ApronFlashing,
        Gutters,
        GutterToppers
    }
}
