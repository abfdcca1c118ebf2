/*
 * Suggests a waste allowance from edge lengths and roof area, returned as a percentage rounded to
 * two decimals.
 */
using System;

namespace PrivoFen.Measurements.Internals
{
    internal static class SuggestedWasteCalculator
    {
        public const double ValleysWastePercent = 2.3d;
        public const double HipsWastePercent = 0.7d;
        public const double StepsWastePercent = 0.25d;
        public const double RakesWastePercent = 0.25d;
        public const double HandlingWastePercent = 0.05d;

        /// <summary>
        /// Valleys 100 and hips 50 give 2.3 + 0.35 = 2.65; over 20 squares that is 0.1325, plus
        /// 0.05 handling gives 0.1825, returned as 18.25.
        /// </summary>
        public static double Calculate(double valleys, double hips, double step, double rakes, double actualSquares)
        {
            var wasteEdges = Waste(valleys, ValleysWastePercent)
                             + Waste(hips, HipsWastePercent)
                             + Waste(step, StepsWastePercent)
                             + Waste(rakes, RakesWastePercent);

            double wasteSq = 0;
            // With zero or negative squares there is no division and no handling allowance, so the
            // result is 0.
            if (actualSquares > 0)
            {
                wasteSq = wasteEdges/actualSquares;
                wasteSq += HandlingWastePercent;
            }

            if (wasteSq < 0) wasteSq = 0;
            return Math.Round(wasteSq*100.0, 2);
        }

        internal static double Waste(double edgeMeasurement, double wastePercent)
        {
            // wastePercent is in percent units, so 2.3 means 2.3% of the edge length.
            return edgeMeasurement*wastePercent*0.01;
        }
    }
}
