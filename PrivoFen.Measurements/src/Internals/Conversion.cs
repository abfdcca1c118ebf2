/*
 * Unit helpers that scale pixel measures to meters, convert meters to feet and turn square meters
 * into roofing squares.
 */
using System;

namespace PrivoFen.Measurements.Internals
{
    internal static class Conversion
    {
        private const double feet_per_meter = Constants.FeetPerMeter;

	    public static double Scale2D(double area, double pixelsToMeters)
	    {
	        if (area < 0) throw new ArgumentOutOfRangeException("area", "area may not be negative");
	        if (pixelsToMeters < 0) throw new ArgumentOutOfRangeException("pixelsToMeters", "pixelsToMeters may not be negative");

	        // Area scales by the square of the factor: 200 px² at 0.5 m per pixel gives 200 × 0.25
	        // = 50 m².
	        return area*Math.Pow(pixelsToMeters, 2);
	    }

		public static double ToSquares(double areaInSqMeters)
		{
            if(areaInSqMeters < 0) throw new ArgumentOutOfRangeException("areaInSqMeters", "areaInSqMeters may not be negative");

			// A roofing square is 100 square feet, so square meters times feet-per-meter squared
			// is divided by 100.
			return areaInSqMeters*Math.Pow(feet_per_meter, 2)/100.0;
		}

        public static double ToFeet(double meters)
	    {
	        return meters*feet_per_meter;
	    }

        /// <summary>
        /// Linear values scale by the factor once, unlike Scale2D, and neither this nor ToFeet
        /// checks the sign.
        /// </summary>
        public static double Scale(double value, double pixelsToMeters)
	    {
	        return value*pixelsToMeters;
	    }
    }
}
