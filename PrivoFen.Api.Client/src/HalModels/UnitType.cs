/*
 * Measurement units: None is 0, then Squares 1 up to Each 4.
 */
namespace PrivoFen.Api.Client.HalModels
{
    public enum UnitType
    {
        None = 0,

        Squares,

        SquareFeet,

        LinearFeet,

        Each
    }
}
