/*
 * Hook called with an end time and a delta.
 */
namespace Zaldaren.Timeline.View.Layers
{
    public interface ICustomEndTimeDragBehavior
    {
        void Process(int endtime, int delta);
    }
}
