/*
 * Project statuses serialized by name; unlike HalModels.ProjectStatus there is no None, so NewLead
 * has value 0 here rather than 1.
 */
namespace PrivoFen.Api.Client.Dtos
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [JsonConverter(typeof(StringEnumConverter))]
    public enum ProjectStatusDto
    {
        NewLead,
        InspectionScheduled,
        Inspected,
        AdjustmentScheduled,
        Approved,
        ReadyToBuild,
        PunchOut,
        WorkCompleted,
        Dead,
        Closed
    }
}
