/*
 * Emits one-shot trace events under the ProjectFile provider for project-file changes to shapes,
 * slides, layouts and triggers, plus loading markers. Unlike the sources that pair events, it
 * derives from plain EventSource, so it offers no activities object and no start/stop pairing. An
 * -ing event and its -ed counterpart are independent events that a listener must match itself.
 * Fourteen of the seventeen events carry one string argument; TriggerUpdatesSuspended,
 * TriggerUpdatesResumed and BeginLoading carry none.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-ProjectFile")]
    public sealed class ProjectFileEventSource : EventSource
    {
        /// <summary>
        /// IDs run from 1 to 17 in declaration order and say nothing about the order in which
        /// events occur: BeginLoading is 17 while Loaded is 16. A new event needs the next free ID,
        /// 18.
        /// </summary>
        private const int ShapeAddingId = 1;
        private const int ShapeAddedId = 2;
        private const int ShapeMovingId = 3;
        private const int ShapeMovedId = 4;
        private const int ShapeRemovingId = 5;
        private const int ShapeRemovedId = 6;
        private const int ShapeSelectedId = 7;
        private const int SlideAddedId = 8;
        private const int SlideRemovedId = 9;
        private const int LayoutAddedId = 10;
        private const int LayoutRemovedId = 11;
        private const int TriggerAddedId = 12;
        private const int TriggerRemovedId = 13;
        private const int TriggerUpdatesSuspendedId = 14;
        private const int TriggerUpdatesResumedId = 15;
        private const int LoadedId = 16;
        private const int BeginLoadingId = 17;

        /// <summary>
        /// The parameter goes to WriteEvent unchanged and in the same position, as EventSource
        /// expects, so the payload matches the method signature in the manifest. Its content is
        /// chosen entirely by the caller.
        /// </summary>
        [Event(ShapeAddingId, Level = EventLevel.Informational)]
        public void ShapeAdding(string canRaiseEvents)
        {
            WriteEvent(ShapeAddingId, canRaiseEvents);
        }
        
        [Event(ShapeAddedId, Level = EventLevel.Informational)]
        public void ShapeAdded(string canRaiseEvents)
        {
            WriteEvent(ShapeAddedId, canRaiseEvents);
        }

        [Event(ShapeMovingId, Level = EventLevel.Informational)]
        public void ShapeMoving(string canRaiseEvents)
        {
            WriteEvent(ShapeMovingId, canRaiseEvents);
        }

        [Event(ShapeMovedId, Level = EventLevel.Informational)]
        public void ShapeMoved(string canRaiseEvents)
        {
            WriteEvent(ShapeMovedId, canRaiseEvents);
        }

        [Event(ShapeRemovingId, Level = EventLevel.Informational)]
        public void ShapeRemoving(string canRaiseEvents)
        {
            WriteEvent(ShapeRemovingId, canRaiseEvents);
        }

        [Event(ShapeRemovedId, Level = EventLevel.Informational)]
        public void ShapeRemoved(string canRaiseEvents)
        {
            WriteEvent(ShapeRemovedId, canRaiseEvents);
        }

        [Event(ShapeSelectedId, Level = EventLevel.Informational)]
        public void ShapeSelected(string canRaiseEvents)
        {
            WriteEvent(ShapeSelectedId, canRaiseEvents);
        }

        [Event(SlideAddedId, Level = EventLevel.Informational)]
        public void SlideAdded(string canRaiseEvents)
        {
            WriteEvent(SlideAddedId, canRaiseEvents);
        }

        [Event(SlideRemovedId, Level = EventLevel.Informational)]
        public void SlideRemoved(string canRaiseEvents)
        {
            WriteEvent(SlideRemovedId, canRaiseEvents);
        }

        [Event(LayoutAddedId, Level = EventLevel.Informational)]
        public void LayoutAdded(string canRaiseEvents)
        {
            WriteEvent(LayoutAddedId, canRaiseEvents);
        }

        [Event(LayoutRemovedId, Level = EventLevel.Informational)]
        public void LayoutRemoved(string canRaiseEvents)
        {
            WriteEvent(LayoutRemovedId, canRaiseEvents);
        }

        [Event(TriggerAddedId, Level = EventLevel.Informational)]
        public void TriggerAdded(string canRaiseEvents)
        {
            WriteEvent(TriggerAddedId, canRaiseEvents);
        }

        [Event(TriggerRemovedId, Level = EventLevel.Informational)]
        public void TriggerRemoved(string canRaiseEvents)
        {
            WriteEvent(TriggerRemovedId, canRaiseEvents);
        }

        /// <summary>
        /// Suspended and resumed are separate payload-free events; nothing here checks that they
        /// alternate or nest.
        /// </summary>
        [Event(TriggerUpdatesSuspendedId, Level = EventLevel.Informational)]
        public void TriggerUpdatesSuspended()
        {
            WriteEvent(TriggerUpdatesSuspendedId);
        }

        [Event(TriggerUpdatesResumedId, Level = EventLevel.Informational)]
        public void TriggerUpdatesResumed()
        {
            WriteEvent(TriggerUpdatesResumedId);
        }

        /// <summary>
        /// Loaded and BeginLoading are not linked by an activity, so a listener that wants a load's
        /// duration has to pair the two events by time itself.
        /// </summary>
        [Event(LoadedId, Level = EventLevel.Informational)]
        public void Loaded(string canRaiseEvents)
        {
            WriteEvent(LoadedId, canRaiseEvents);
        }

        /// <summary>
        /// BeginLoading writes no payload, unlike Loaded, which takes the caller's string.
        /// </summary>
        [Event(BeginLoadingId, Level = EventLevel.Informational)]
        public void BeginLoading()
        {
            WriteEvent(BeginLoadingId);
        }
    }
}
