/*
 * Declares twelve stage events in start/stop pairs, with IDs 1 to 12 written as literals rather
 * than constants. Each ID therefore appears in both the attribute and WriteEvent, and the two must
 * be changed together. StageActivities calls the events in pairs. The selection move and resize
 * stops carry an item count, the shape move and resize events carry names and geometry, and the
 * select pair repeats its reason and names.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-Stage")]
    public sealed class StageEventSource : EventSourceWithActivities<StageActivities>
    {
        [Event(1, Level = EventLevel.Informational)]
        public void MoveSelectionStart()
        {
            WriteEvent(1);
        }

        [Event(2, Level = EventLevel.Informational)]
        public void MoveSelectionStop(int movedCount)
        {
            WriteEvent(2, movedCount);
        }

        [Event(3, Level = EventLevel.Informational)]
        public void ResizeSelectionStart()
        {
            WriteEvent(3);
        }

        [Event(4, Level = EventLevel.Informational)]
        public void ResizeSelectionStop(int resizedCount)
        {
            WriteEvent(4, resizedCount);
        }

        /// <summary>
        /// No WriteEvent overload takes an int, two strings and two floats, so this call resolves
        /// to the params object[] overload, which boxes each value on every call.
        /// </summary>
        [Event(5, Level = EventLevel.Informational)]
        public void MoveShapeStart(int reason, string typeName, string displayName, float left, float top)
        {
            WriteEvent(5, reason, typeName, displayName, left, top);
        }

        [Event(6, Level = EventLevel.Informational)]
        public void MoveShapeStop(string typeName, string displayName, float left, float top)
        {
            WriteEvent(6, typeName, displayName, left, top);
        }

        [Event(7, Level = EventLevel.Informational)]
        public void ResizeShapeStart(int reason, string typeName, string displayName, float width, float height)
        {
            WriteEvent(7, reason, typeName, displayName, width, height);
        }

        [Event(8, Level = EventLevel.Informational)]
        public void ResizeShapeStop(string typeName, string displayName, float width, float height)
        {
            WriteEvent(8, typeName, displayName, width, height);
        }

        [Event(9, Level = EventLevel.Informational)]
        public void SelectionChangeStart()
        {
            WriteEvent(9);
        }

        [Event(10, Level = EventLevel.Informational)]
        public void SelectionChangeStop()
        {
            WriteEvent(10);
        }

        /// <summary>
        /// reason is a ulong here, unlike the int reasons of the move and resize events; this mix
        /// with two strings also goes through the object[] overload.
        /// </summary>
        [Event(11, Level = EventLevel.Informational)]
        public void SelectShapeStart(ulong reason, string typeName, string displayName)
        {
            WriteEvent(11, reason, typeName, displayName);
        }

        [Event(12, Level = EventLevel.Informational)]
        public void SelectShapeStop(ulong reason, string typeName, string displayName)
        {
            WriteEvent(12, reason, typeName, displayName);
        }

        /// <summary>
        /// Gives the base class a StageActivities bound to this source.
        /// </summary>
        protected override StageActivities CreateActivitiesInstance()
        {
            return new StageActivities(this);
        }
    }
}
