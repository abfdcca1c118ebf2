/*
 * Mutable pair of a measured item and its computed numeric value.
 */
namespace PrivoFen.Measurements.Internals
{
    internal class Measurement<T> where T : class
    {
        public T Item { get; set; }
        public double Value { get; set; }
    }
}
