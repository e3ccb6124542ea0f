/*
 * Declares delegate types that each pair an object sender with a specific event-argument class, so
 * handlers receive typed data instead of plain EventArgs.
 */
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Events
{
    public delegate void CheckedEventHandler(object sender, CheckedEventArgs e);

    /// <summary>
    /// Takes TimeObjectEventArgs, whose Time property holds the affected item.
    /// </summary>
    public delegate void TimeObjectEvent(object sender, TimeObjectEventArgs e);

    public delegate void TimeObjectNameEditedEvent(object sender, NameEditedEventArgs e);

    public delegate void ScrubbingEvent(object sender, ScrubbingEventArgs e);

    public delegate void TimeEvent(object sender, TimeEventArgs e);

    public delegate void TimeManagerCancelEventHandler(object sender, TimeManagerCancelEventArgs args);

    public delegate void TimeManagerChangedHandler(object sender, TimeManagerChangedEventArgs e);

    /// <summary>
    /// Takes TimeManagerControllerChangedEventArgs, which exposes the new controller.
    /// </summary>
    public delegate void TimeManagerControllerChangedHandler(object sender, TimeManagerControllerChangedEventArgs e);

    public delegate void BlankSelectedEvent(object sender, BlankSelectorEventArgs e);

    public delegate void TimelineDragEvent(object sender, TimelineDragEventArgs e);
}
