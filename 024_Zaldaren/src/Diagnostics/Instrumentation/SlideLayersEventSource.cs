/*
 * Declares the slide layer selection events: a payload-free change pair, and a request pair whose
 * start event logs the requested layer names as one comma-separated string.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-SlideLayers")]
    public sealed class SlideLayersEventSource : EventSourceWithActivities<SlideLayersActivities>
    {
        private const int SlideLayersSelectionChangeStartId = 1;
        private const int SlideLayersSelectionChangeStopId = 2;

        private const int SlideLayersRequestStartId = 3;
        private const int SlideLayersRequestStopId = 4;

        [Event(SlideLayersSelectionChangeStartId, Level = EventLevel.Informational)]
        public void SelectionChangeStart()
        {
            WriteEvent(SlideLayersSelectionChangeStartId);
        }

        [Event(SlideLayersSelectionChangeStopId, Level = EventLevel.Informational)]
        public void SelectionChangeStop()
        {
            WriteEvent(SlideLayersSelectionChangeStopId);
        }

        /// <summary>
        /// Joins with ", ", so ["Base", "Quiz"] becomes "Base, Quiz". An empty array gives an empty
        /// string and null elements count as empty. A null array makes string.Join throw
        /// ArgumentNullException before any event is written.
        /// </summary>
        [NonEvent]
        public void SelectionRequestStart(string[] slideLayerNames)
        {
            SelectionRequestStart(string.Join(", ", slideLayerNames));
        }

        [Event(SlideLayersRequestStopId, Level = EventLevel.Informational)]
        public void SelectionRequestStop()
        {
            WriteEvent(SlideLayersRequestStopId);
        }

        /// <summary>
        /// Private event method owning ID 3; the public array overload is NonEvent, so only this
        /// string signature appears in the manifest.
        /// </summary>
        [Event(SlideLayersRequestStartId, Level = EventLevel.Informational)]
        private void SelectionRequestStart(string combineSlideLayerNames)
        {
            WriteEvent(SlideLayersRequestStartId, combineSlideLayerNames);
        }

        protected override SlideLayersActivities CreateActivitiesInstance()
        {
            return new SlideLayersActivities(this);
        }
    }
}
