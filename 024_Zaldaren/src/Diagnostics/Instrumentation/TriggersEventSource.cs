using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class TriggersActivities : Activities<TriggersEventSource>
    {
        public TriggersActivities(TriggersEventSource eventSource) : base(eventSource)
        {
        }

        /// <summary>
        /// Start and stop carry the same shape id.
        /// </summary>
        public IActivity SelectShape(Guid shapeGuid)
        {
            return Create(
                shapeGuid.ToString("D"),
                (eventSource, value) => eventSource.ShapeSelectedStart(value),
                (eventSource, value) => eventSource.ShapeSelectedStop(value));
        }
    }

    [EventSource(Name = "Zaldaren-360-Triggers")]
    public sealed class TriggersEventSource : EventSourceWithActivities<TriggersActivities>
    {
        private const int ShapeSelectedStartId = 1;

        [Event(ShapeSelectedStartId, Level = EventLevel.Informational)]
        public void ShapeSelectedStart(string shapeId)
        {
            WriteEvent(ShapeSelectedStartId, shapeId);
        }

        private const int ShapeSelectedStopId = 2;

        [Event(ShapeSelectedStopId, Level = EventLevel.Informational)]
        public void ShapeSelectedStop(string shapeId)
        {
            WriteEvent(ShapeSelectedStopId, shapeId);
        }

        protected override TriggersActivities CreateActivitiesInstance()
        {
            return new TriggersActivities(this);
        }
    }
}
