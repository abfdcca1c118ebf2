/*
 * Carries a suggested waste percentage along with the valley, hip, step, rake and handling
 * percentages reported beside it.
 */
namespace PrivoFen.Measurements
{
    public class SuggestedWasteResult : ISuggestedWasteResult
    {
        public double SuggestedWastePercent { get; set; }
        public double ValleysWastePercent { get; set; }
        public double HipsWastePercent { get; set; }
        public double StepsWastePercent { get; set; }
        public double RakesWastePercent { get; set; }
        public double HandlingWastePercent { get; set; }
    }
}
