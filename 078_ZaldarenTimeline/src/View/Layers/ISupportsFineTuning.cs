/*
 * Lets a type report whether it supports fine tuning.
 */
namespace Zaldaren.Timeline.View.Layers
{
    public interface ISupportsFineTuning
    {
        bool SupportsFineTuning { get; }
    }
}
