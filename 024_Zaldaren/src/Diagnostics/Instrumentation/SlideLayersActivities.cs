/*
 * Provides slide layer activities over SlideLayersEventSource.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class SlideLayersActivities : Activities<SlideLayersEventSource>
    {
        public SlideLayersActivities(SlideLayersEventSource eventSource)
            : base(eventSource)
        {
        }

        public IActivity SelectionChange()
        {
            return Create(
                eventSource => eventSource.SelectionChangeStart(),
                eventSource => eventSource.SelectionChangeStop()
            );
        }

        /// <summary>
        /// The name array travels as Create's state and reaches only the start event, which joins
        /// it into one string; the stop lambda ignores it.
        /// </summary>
        public IActivity SelectionRequest(string[] slideLayerNames)
        {
            return Create(
                slideLayerNames,
                (eventSource, value) => eventSource.SelectionRequestStart(value),
                (eventSource, _) => eventSource.SelectionRequestStop()
            );
        }
    }
}
