/*
 * Holds a shared unit factor: multiplying 2 meters by it gives 6.56168 feet.
 */
namespace PrivoFen.Measurements.Internals
{
    internal static class Constants
    {
        public const double FeetPerMeter = 3.28084;
    }
}
