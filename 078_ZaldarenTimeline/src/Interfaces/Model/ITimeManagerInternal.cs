/*
 * Timing-update begin/end pair taking flags only, with no context string or returned state.
 */
namespace Zaldaren.Timeline.Interfaces.Model
{
    public interface ITimeManagerInternal : ITimeManager
    {
        void BeginTimingUpdateInternal(bool useHistory, bool buildDragCache = true);

        void EndTimingUpdateInternal(bool useHistory, bool makeDirty = true);
    }
}
