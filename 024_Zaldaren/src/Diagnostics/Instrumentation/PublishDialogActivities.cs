/*
 * Offers a single Load activity for the publish dialog, pairing LoadStart and LoadStop of
 * PublishDialogEventSource through the inherited Create.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class PublishDialogActivities : Activities<PublishDialogEventSource>
    {
        public PublishDialogActivities(PublishDialogEventSource eventSource)
            : base(eventSource)
        {

        }
        public IActivity Load()
        {
            return Create(
                eventSource => eventSource.LoadStart(),
                eventSource => eventSource.LoadStop()
            );
        }
    }
}
