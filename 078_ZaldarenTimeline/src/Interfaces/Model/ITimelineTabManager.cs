/*
 * A time manager that returns its tabs as an array.
 */
namespace Zaldaren.Timeline.Interfaces.Model
{
    public interface ITimelineTabManager : ITimeManager
    {
        ITimelineTab[] GetTimelineTabs();
    }
}
