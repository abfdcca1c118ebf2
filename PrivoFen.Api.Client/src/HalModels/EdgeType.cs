/*
 * Edge kinds numbered from 0, so Unknown is the type's default value.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum EdgeType
    {
        Unknown = 0,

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
