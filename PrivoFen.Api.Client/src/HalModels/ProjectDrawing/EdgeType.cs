/*
 * Mirrors HalModels.EdgeType value for value, so an integer cast converts between them.
 */
namespace PrivoFen.Api.Client.HalModels.ProjectDrawing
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
