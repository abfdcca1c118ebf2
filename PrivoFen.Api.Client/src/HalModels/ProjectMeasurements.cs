/*
 * Measurement quantities for a project, all nullable doubles so an unset value stays apart from 0,
 * plus pitch buckets named Pitch0In12 through Pitch24In12.
 */
using System;

namespace PrivoFen.Api.Client.HalModels
{
    public class ProjectMeasurements
    {
        /// <summary>
        /// ActualSquares, WastePercentage and TotalSquares sit side by side; no code here computes
        /// one from the others, so each is stored as given.
        /// </summary>
        public double? ActualSquares { get; set; }
        public double? WastePercentage { get; set; }
        public double? TotalSquares { get; set; }
        public double? LowSlope { get; set; }
        public double? TwoStory { get; set; }
        public double? SecondLayer { get; set; }
        public double? Eaves { get; set; }
        public double? Rakes { get; set; }
        public double? Ridges { get; set; }
        public double? Hips { get; set; }
        public double? Valleys { get; set; }
        public double? Step { get; set; }
        public double? Wall { get; set; }
        public double? PitchChange { get; set; }
        public double? IceWaterShield { get; set; }
        public double? RidgeVent { get; set; }
        public double? RakeEdge { get; set; }
        public double? EaveEdge { get; set; }
        public double? StepFlashing { get; set; }
        public double? ApronFlashing { get; set; }
        public double? Gutters { get; set; }
        public double? GutterToppers { get; set; }
        public double? DownSpouts { get; set; }
        public double? Pitch1In12 { get; set; }
        public double? Pitch2In12 { get; set; }
        public double? Pitch3In12 { get; set; }
        public double? Pitch4In12 { get; set; }
        public double? Pitch5In12 { get; set; }
        public double? Pitch6In12 { get; set; }
        public double? Pitch7In12 { get; set; }
        public double? Pitch8In12 { get; set; }
        public double? Pitch9In12 { get; set; }
        public double? Pitch10In12 { get; set; }
        public double? Pitch11In12 { get; set; }
        public double? Pitch12In12 { get; set; }
        /// <summary>
        /// CreatedAt and UpdatedAt are DateTime? here, not DateTimeOffset as on most HAL models, so
        /// they carry no offset.
        /// </summary>
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public byte[] Version { get; set; }
        /// <summary>
        /// The pitch properties are not declared in numeric order: 0 and 13 to 19 follow Version,
        /// and 22 to 24 come before 20 and 21, so look them up by name.
        /// </summary>
        public double? Pitch0In12 { get; set; }
        public double? Pitch13In12 { get; set; }
        public double? Pitch14In12 { get; set; }
        public double? Pitch15In12 { get; set; }
        public double? Pitch16In12 { get; set; }
        public double? Pitch17In12 { get; set; }
        public double? Pitch18In12 { get; set; }
        public double? Pitch19In12 { get; set; }
        public double? Pitch22In12 { get; set; }
        public double? Pitch23In12 { get; set; }
        public double? Pitch24In12 { get; set; }
        public double? Pitch20In12 { get; set; }
        public double? Pitch21In12 { get; set; }
        /// <summary>
        /// StarterOnEavesOnly is nullable, but OverrideDrawingMeasurements is a plain bool that
        /// defaults to false, unlike the nullable flag of the same name on ProjectResource.
        /// </summary>
        public bool? StarterOnEavesOnly { get; set; }
        public bool OverrideDrawingMeasurements { get; set; }
    }
}
