/*
 * Exposes a suggested waste percentage together with separate valley, hip, step, rake and handling
 * percentages.
 */
namespace PrivoFen.Measurements
{
    public interface ISuggestedWasteResult
    {
        double SuggestedWastePercent { get; }
        double ValleysWastePercent { get; }
        double HipsWastePercent { get; }
        double StepsWastePercent { get; }
        double RakesWastePercent { get; }
        double HandlingWastePercent { get; }
    }
}
