/*
 * Publishes four verbose events under one provider name: start and stop pairs for buffer
 * allocation and for freeing. Only AllocateBufferStart carries a payload, the buffer size.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics
{
    [EventSource(Name = "Zaldaren-360-BitmapPrimitive")]
    internal sealed class BitmapPrimitiveEventSource
        : EventSource, IBitmapPrimitiveEventSource
    {
        /// <summary>
        /// Each id appears in both an Event attribute and the matching WriteEvent call, and
        /// EventSource needs the two to agree.
        /// </summary>
        private const int AllocateBufferStartId = 1;
        private const int AllocateBufferStopId = 2;
        private const int FreeBufferStartId = 3;
        private const int FreeBufferStopId = 4;

        /// <summary>
        /// Verbose means listeners only receive these events when they enable the provider at the
        /// Verbose level.
        /// </summary>
        [Event(AllocateBufferStartId, Level = EventLevel.Verbose)]
        public void AllocateBufferStart(int bufferSize)
        {
            WriteEvent(AllocateBufferStartId, bufferSize);
        }

        [Event(AllocateBufferStopId, Level = EventLevel.Verbose)]
        public void AllocateBufferStop()
        {
            WriteEvent(AllocateBufferStopId);
        }

        [Event(FreeBufferStartId, Level = EventLevel.Verbose)]
        public void FreeBufferStart()
        {
            WriteEvent(FreeBufferStartId);
        }

        [Event(FreeBufferStopId, Level = EventLevel.Verbose)]
        public void FreeBufferStop()
        {
            WriteEvent(FreeBufferStopId);
        }
    }
}
