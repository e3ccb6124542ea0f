/*
 * Event source with one start/stop pair, ids 1 and 2, bracketing the publish dialog load. Neither
 * event carries a payload.
 */
namespace Zaldaren.Diagnostics;

using System.Diagnostics.Tracing;

[EventSource(Name = "Zaldaren-360-PublishDialog")]
sealed class PublishDialogEventSource : EventSource, IPublishDialogEventSource
{
    const int PublishDialogLoadStartId = 1;
    [Event(PublishDialogLoadStartId, Level = EventLevel.Informational)]
    public void LoadStart()
    {
        WriteEvent(PublishDialogLoadStartId);
    }

    const int PublishDialogLoadStopId = 2;
    [Event(PublishDialogLoadStopId, Level = EventLevel.Informational)]
    public void LoadStop()
    {
        WriteEvent(PublishDialogLoadStopId);
    }
}
