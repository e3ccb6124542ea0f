/*
 * Defines a property-change handler type and an interface exposing one event of that type.
 */
namespace Zaldaren.Timeline.Events
{
    public delegate void TimelinePropertyChangedEventHandler(object sender, TimelinePropertyChangedEventArgs e);

    public interface INotifyTimelinePropertyChanged
    {
        event TimelinePropertyChangedEventHandler PropertyChanged;
    }
}
