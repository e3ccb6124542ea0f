/*
 * Traces bitmap wrapper buffers on a verbose event source. AllocateBuffer, FreeBuffer and DeepCopy
 * become start/stop activities, while the Construct and FromHBitmap methods write single events
 * with no matching stop. AllocateBuffer passes size, type and encoded flag as one tuple to Create.
 * The source turns the flag into text through a non-event overload, then writes it with the custom
 * long, int, string WriteEvent from the base class.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class BitmapWrapperActivities : Activities<BitmapWrapperEventSource>
    {
        public BitmapWrapperActivities(BitmapWrapperEventSource eventSource) : base(eventSource)
        {

        }

        public IActivity AllocateBuffer(long bufferSize, int bufferType, bool encoded)
        {
            // Only the start delegate reads this tuple; the stop delegate ignores it, so the stop
            // event carries no buffer details.
            var value = (bufferSize, bufferType, encoded);

            return Create(
                value,
                (eventSource, value) => eventSource.AllocateBufferStart(
                    value.bufferSize,
                    value.bufferType,
                    value.encoded),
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

        public IActivity DeepCopy()
        {
            return Create(
                eventSource => eventSource.DeepCopyStart(),
                eventSource => eventSource.DeepCopyStop(),
                nameof(DeepCopy));
        }
    }

    [EventSource(Name = "Zaldaren-360-BitmapWrapper")]
    public sealed class BitmapWrapperEventSource : EventSourceWithActivities<BitmapWrapperActivities>
    {
        private const int AllocateBufferStartId = 1;

        /// <summary>
        /// NonEvent keeps EventSource from treating this bool overload as an event of its own; it
        /// forwards to the private event method, so encoded true is written as the string "True".
        /// </summary>
        [NonEvent]
        public void AllocateBufferStart(long bufferSize, int bufferType, bool encoded)
        {
            AllocateBufferStart(bufferSize, bufferType, BoolToString(encoded));
        }

        /// <summary>
        /// The (long, int, string) parameter list matches the custom WriteEvent overload, which
        /// sends the long as 8 bytes, the int as 4 and the string with its terminator.
        /// </summary>
        [Event(AllocateBufferStartId, Level = EventLevel.Verbose)]
        private void AllocateBufferStart(long bufferSize, int bufferType, string encoded)
        {
            WriteEvent(AllocateBufferStartId, bufferSize, bufferType, encoded);
        }

        private const int AllocateBufferStopId = 2;

        [Event(AllocateBufferStopId, Level = EventLevel.Verbose)]
        public void AllocateBufferStop()
        {
            WriteEvent(AllocateBufferStopId);
        }

        /// <summary>
        /// Each Construct event records the values that describe what the bitmap was built from;
        /// unlike the buffer events, none of them is paired with a stop.
        /// </summary>
        private const int ConstructFromImageWrapperId = 3;

        [Event(ConstructFromImageWrapperId, Level = EventLevel.Verbose)]
        public void ConstructFromImageWrapper(int width, int height)
        {
            WriteEvent(ConstructFromImageWrapperId, width, height);
        }

        /// <summary>
        /// Event IDs must stay unique within this source and match the constant passed to
        /// WriteEvent; they need not be consecutive.
        /// </summary>
        private const int ConstructFromWidthAndHeightId = 5;

        [Event(ConstructFromWidthAndHeightId, Level = EventLevel.Verbose)]
        public void ConstructFromWidthAndHeight(int width, int height)
        {
            WriteEvent(ConstructFromWidthAndHeightId, width, height);
        }

        private const int ConstructFromWidthHeightAndPixelFormatId = 6;

        [Event(ConstructFromWidthHeightAndPixelFormatId, Level = EventLevel.Verbose)]
        public void ConstructFromWidthHeightAndPixelFormat(int width, int height, int pixelFormat)
        {
            WriteEvent(ConstructFromWidthHeightAndPixelFormatId, width, height, pixelFormat);
        }

        private const int ConstructFromByteArrayId = 7;

        [Event(ConstructFromByteArrayId, Level = EventLevel.Verbose)]
        public void ConstructFromByteArray(int length)
        {
            WriteEvent(ConstructFromByteArrayId, length);
        }

        private const int ConstructFromStreamId = 8;

        /// <summary>
        /// Stream length is a long, so this uses the long WriteEvent overload and can record
        /// lengths beyond int range.
        /// </summary>
        [Event(ConstructFromStreamId, Level = EventLevel.Verbose)]
        public void ConstructFromStream(long streamLength)
        {
            WriteEvent(ConstructFromStreamId, streamLength);
        }

        private const int ConstructFromSerializedDataId = 9;

        [Event(ConstructFromSerializedDataId, Level = EventLevel.Verbose)]
        public void ConstructFromSerializedData(int dataLength)
        {
            WriteEvent(ConstructFromSerializedDataId, dataLength);
        }

        private const int DeepCopyStartId = 10;

        [Event(DeepCopyStartId, Level = EventLevel.Verbose)]
        public void DeepCopyStart()
        {
            WriteEvent(DeepCopyStartId);
        }

        private const int DeepCopyStopId = 11;

        [Event(DeepCopyStopId, Level = EventLevel.Verbose)]
        public void DeepCopyStop()
        {
            WriteEvent(DeepCopyStopId);
        }

        private const int FreeBufferStartId = 12;

        [Event(FreeBufferStartId, Level = EventLevel.Verbose)]
        public void FreeBufferStart()
        {
            WriteEvent(FreeBufferStartId);
        }

        private const int FreeBufferStopId = 13;

        [Event(FreeBufferStopId, Level = EventLevel.Verbose)]
        public void FreeBufferStop()
        {
            WriteEvent(FreeBufferStopId);
        }

        private const int FromHBitmapId = 14;

        [Event(FromHBitmapId, Level = EventLevel.Verbose)]
        public void FromHBitmap()
        {
            WriteEvent(FromHBitmapId);
        }

        /// <summary>
        /// Supplies the instance that the Activities property caches on first access.
        /// </summary>
        protected override BitmapWrapperActivities CreateActivitiesInstance()
        {
            return new BitmapWrapperActivities(this);
        }
    }
}
