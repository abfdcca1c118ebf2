/*
 * Plan and pitched lengths between vertexes, with pitch given as rise per 12 units of run.
 * Distance gives the flat 2D length. The single-pitch overload divides it by the cosine of the
 * pitch angle. The two-pitch overload averages the two pitch angles and applies a correction built
 * on a fixed 45-degree plan angle.
 */
using System;

namespace PrivoFen.Measurements.Internals
{
    internal static class Length
    {
        private const double pi_over_4 = Math.PI/4.0;

        public static double Distance3D(Vertex v1, Vertex v2, double pitch1, double pitch2)
        {
            if (v1 == null) throw new ArgumentNullException("v1");
            if (v2 == null) throw new ArgumentNullException("v2");
            if (pitch1 < 0) throw new ArgumentOutOfRangeException("pitch1", "pitch may not be negative");
            if (pitch2 < 0) throw new ArgumentOutOfRangeException("pitch2", "pitch may not be negative");

            // Angles are averaged, not pitches. For pitches 12 and 12, the average is 45°, the
            // projected angle is about 54.7° and the correction is about 35.3°, so a plan length
            // of 10 becomes about 12.25.
            var angle_average = (PitchToAngle(pitch1) + PitchToAngle(pitch2))/2.0;
            var angle_projected = Math.Atan(Math.Tan(pi_over_4)/Math.Cos(angle_average));

            var delta_plan_to_3d_angle = Math.Atan(Math.Sin(angle_average)*Math.Tan(angle_projected)*Math.Cos(pi_over_4));

            var edgeLength = Distance(v1, v2)/Math.Cos(delta_plan_to_3d_angle);

            return edgeLength;
        }

        public static double Distance3D(Vertex v1, Vertex v2, double pitch)
        {
            if (v1 == null) throw new ArgumentNullException("v1");
            if (v2 == null) throw new ArgumentNullException("v2");
            if (pitch < 0) throw new ArgumentOutOfRangeException("pitch", "pitch may not be negative");

            var distanceInPlan = Distance(v1, v2);
            var pitchAngle = Math.Atan(pitch/12.0);
            var cosPitchAngle = Math.Cos(pitchAngle);
            // cos(atan(p/12)) stays positive and only nears zero for an enormous pitch; in that
            // case the plan length is returned instead of dividing.
            if (Math.Abs(cosPitchAngle) < 0.00001)
                return distanceInPlan;

            // For pitch 6, the angle is atan(0.5) ≈ 26.57° with cosine ≈ 0.894, so a plan length
            // of 10 becomes about 11.18.
            var trueLength = distanceInPlan/cosPitchAngle;

            return trueLength;
        }

        public static double Distance(Vertex v1, Vertex v2)
        {
            if (v1 == null) throw new ArgumentNullException("v1");
            if (v2 == null) throw new ArgumentNullException("v2");
            return Distance(v1.X, v1.Y, v2.X, v2.Y);
        }

        public static double Distance(float x1, float y1, float x2, float y2)
        {
            // Float coordinates are widened to double before squaring.
            return Math.Sqrt((Math.Pow((x2 - x1), 2.0) + Math.Pow((y2 - y1), 2.0)));
        }

        private static double PitchToAngle(double pitch)
        {
            return Math.Atan(pitch/12.0);
        }
    }
}
