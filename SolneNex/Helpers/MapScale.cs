using SolneNex.Models;

namespace SolneNex.Helpers
{
    public static class MapScale
    {
        /// <summary>
        /// The ground distance between the top corners over the pixels between them.
        /// </summary>
        public static double GetMetersPerPixel(int widthPixels, Coordinate topLeft, Coordinate topRight)
        {
            return topLeft.DistanceInMetersFrom(topRight) / widthPixels;
        }
    }
}
