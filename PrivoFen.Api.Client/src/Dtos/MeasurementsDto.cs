/*
 * Carries a drawing's roof measurements to send: square totals with waste, edge and accessory
 * quantities, one value per pitch from 0 to 24 in 12, and two flags. Every field is nullable, so
 * any value may stay null.
 */
namespace PrivoFen.Api.Client.Dtos
{
    public class MeasurementsDto
    {
        /// <summary>
        /// Matches the HAL Measurements model field for field. It drops that model's Id, timestamps
        /// and Version and adds OverrideDrawingMeasurements.
        /// </summary>
        public double? ActualSquares { get; set; }
        /// <summary>
        /// WastePercentage is stored beside ActualSquares and TotalSquares. Nothing here derives
        /// one value from the others.
        /// </summary>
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
        /// <summary>
        /// The pitch properties are not in numeric order. They run 1 to 12, then 0, 13 to 19, 22 to
        /// 24, and finally 20 and 21, so look a pitch up by name before adding one.
        /// </summary>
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
        /// StarterOnEavesOnly and OverrideDrawingMeasurements are nullable flags. The second also
        /// appears on CreateProjectDto.
        /// </summary>
        public bool? StarterOnEavesOnly { get; set; }
        public bool? OverrideDrawingMeasurements { get; set; }
    }
}
