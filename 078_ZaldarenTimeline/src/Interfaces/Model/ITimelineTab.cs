/*
 * A time manager that also exposes a main time manager.
 */
namespace Zaldaren.Timeline.Interfaces.Model
{
    public interface ITimelineTab : ITimeManager
    {
        ITimeManager MainTimeManager { get; }
    }
}
