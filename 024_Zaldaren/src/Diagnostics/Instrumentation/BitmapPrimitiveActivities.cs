/*
 * Traces bitmap buffer allocation and release as start/stop activities on a verbose event source.
 * AllocateBuffer passes the size to Create as state, so only the start event records it.
 * FreeBuffer uses the stateless Create overload, since neither of its events carries data.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class BitmapPrimitiveActivities : Activities<BitmapPrimitiveEventSource>
    {
        public BitmapPrimitiveActivities(BitmapPrimitiveEventSource eventSource) : base(eventSource)
        {

        }

        public IActivity AllocateBuffer(int bufferSize)
        {
            return Create(
                bufferSize,
                (eventSource, value) => eventSource.AllocateBufferStart(value),
                (eventSource, _) => eventSource.AllocateBufferStop(),
                nameof(AllocateBuffer));
        }

        public IActivity FreeBuffer()
        {
            return Create(
                eventSource => eventSource.FreeBufferStart(),
                eventSource => eventSource.FreeBufferStop(),
                nameof(FreeBuffer));
        }
    }

    [EventSource(Name = "Zaldaren-360-BitmapPrimitive")]
    public sealed class BitmapPrimitiveEventSource : EventSourceWithActivities<BitmapPrimitiveActivities>
    {
        private const int AllocateBufferStartId = 1;

        /// <summary>
        /// Verbose level means these events are written only when a listener enables that level.
        /// </summary>
        [Event(AllocateBufferStartId, Level = EventLevel.Verbose)]
        public void AllocateBufferStart(int bufferSize)
        {
            // The ID passed to WriteEvent must equal the one in the Event attribute above, which
            // is why each event has its own constant.
            WriteEvent(AllocateBufferStartId, bufferSize);
        }

        private const int AllocateBufferStopId = 2;

        [Event(AllocateBufferStopId, Level = EventLevel.Verbose)]
        public void AllocateBufferStop()
        {
            WriteEvent(AllocateBufferStopId);
        }

        private const int FreeBufferStartId = 3;

        [Event(FreeBufferStartId, Level = EventLevel.Verbose)]
        public void FreeBufferStart()
        {
            WriteEvent(FreeBufferStartId);
        }

        private const int FreeBufferStopId = 4;

        [Event(FreeBufferStopId, Level = EventLevel.Verbose)]
        public void FreeBufferStop()
        {
            WriteEvent(FreeBufferStopId);
        }

        /// <summary>
        /// Called by EventSourceWithActivities on the first read of Activities.
        /// </summary>
        protected override BitmapPrimitiveActivities CreateActivitiesInstance()
        {
            return new BitmapPrimitiveActivities(this);
        }
    }
}
