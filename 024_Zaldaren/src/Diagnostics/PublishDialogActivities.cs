/*
 * Wraps publish dialog loading in an activity. Load writes the start event immediately, then
 * passes LoadStop to Create along with the activity type.
 */
namespace Zaldaren.Diagnostics;

sealed class PublishDialogActivities : Activities<IPublishDialogEventSource>, IPublishDialogActivities
{
    // constructors
    public PublishDialogActivities(IPublishDialogEventSource eventSource) : base(eventSource)
    {
    }

    // methods
    public IActivity Load()
    {
        EventSource.LoadStart();
        return Create(ActivityType.PublishDialogLoad, EventSource.LoadStop);
    }
}
