/*
 * Project statuses with None at 0, so each name matches ProjectStatusDto but sits one number
 * higher.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum ProjectStatus
    {
        None = 0,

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
