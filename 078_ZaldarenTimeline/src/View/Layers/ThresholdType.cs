/*
 * Chooses between the default threshold and a custom one.
 */
namespace Zaldaren.Timeline.View.Layers
{
    public enum ThresholdType
    {
        Default,
        Custom
    }
}
