/*
 * Publishes verbose events for a bitmap wrapper under one provider name. There are start and stop
 * pairs for allocation, freeing and deep copy, plus single events with no stop counterpart for
 * each way of constructing a wrapper and for FromHBitmap. Payloads are sizes, dimensions or a
 * pixel format value, passed as numbers to the base WriteEvent overloads.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics
{
    [EventSource(Name = "Zaldaren-360-BitmapWrapper")]
    internal sealed class BitmapWrapperEventSource
        : EventSource, IBitmapWrapperEventSource
    {
        /// <summary>
        /// An id is what a listener sees for an event. It must match between the Event attribute
        /// and WriteEvent, and changing it changes the generated manifest.
        /// </summary>
        private const int AllocateBufferStartId = 1;
        private const int AllocateBufferStopId = 2;
        private const int ConstructFromImageWrapperId = 3;
        private const int ConstructFromWidthAndHeightId = 5;
        private const int ConstructFromWidthHeightAndPixelFormatId = 6;
        private const int ConstructFromByteArrayId = 7;
        private const int ConstructFromStreamId = 8;
        private const int ConstructFromSerializedDataId = 9;
        private const int DeepCopyStartId = 10;
        private const int DeepCopyStopId = 11;
        private const int FreeBufferStartId = 12;
        private const int FreeBufferStopId = 13;
        private const int FromHBitmapId = 14;

        [Event(AllocateBufferStartId, Level = EventLevel.Verbose)]
        public void AllocateBufferStart(long bufferSize, int bufferType, bool encoded)
        {
            // The bool goes out through the object array overload in the base EventSource,
            // so the payload matches the boolean manifest field.
            WriteEvent(AllocateBufferStartId, bufferSize, bufferType, encoded);
        }

        [Event(AllocateBufferStopId, Level = EventLevel.Verbose)]
        public void AllocateBufferStop()
        {
            WriteEvent(AllocateBufferStopId);
        }

        /// <summary>
        /// The construct events are one-off markers: nothing in this class pairs them with a stop.
        /// They record that a constructor ran and with what size, not how long it took.
        /// </summary>
        [Event(ConstructFromImageWrapperId, Level = EventLevel.Verbose)]
        public void ConstructFromImageWrapper(int width, int height)
        {
            WriteEvent(ConstructFromImageWrapperId, width, height);
        }

        [Event(ConstructFromWidthAndHeightId, Level = EventLevel.Verbose)]
        public void ConstructFromWidthAndHeight(int width, int height)
        {
            WriteEvent(ConstructFromWidthAndHeightId, width, height);
        }

        /// <summary>
        /// The pixel format travels as a plain int, so the event keeps only its numeric value.
        /// </summary>
        [Event(ConstructFromWidthHeightAndPixelFormatId, Level = EventLevel.Verbose)]
        public void ConstructFromWidthHeightAndPixelFormat(int width, int height, int pixelFormat)
        {
            WriteEvent(ConstructFromWidthHeightAndPixelFormatId, width, height, pixelFormat);
        }

        [Event(ConstructFromByteArrayId, Level = EventLevel.Verbose)]
        public void ConstructFromByteArray(int length)
        {
            WriteEvent(ConstructFromByteArrayId, length);
        }

        /// <summary>
        /// The long payload goes through the base single-long overload, so a stream length above
        /// the int range is written in full.
        /// </summary>
        [Event(ConstructFromStreamId, Level = EventLevel.Verbose)]
        public void ConstructFromStream(long streamLength)
        {
            WriteEvent(ConstructFromStreamId, streamLength);
        }

        [Event(ConstructFromSerializedDataId, Level = EventLevel.Verbose)]
        public void ConstructFromSerializedData(int dataLength)
        {
            WriteEvent(ConstructFromSerializedDataId, dataLength);
        }

        [Event(DeepCopyStartId, Level = EventLevel.Verbose)]
        public void DeepCopyStart()
        {
            WriteEvent(DeepCopyStartId);
        }

        [Event(DeepCopyStopId, Level = EventLevel.Verbose)]
        public void DeepCopyStop()
        {
            WriteEvent(DeepCopyStopId);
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

        /// <summary>
        /// Records only that the conversion happened; it has no payload and no stop event.
        /// </summary>
        [Event(FromHBitmapId, Level = EventLevel.Verbose)]
        public void FromHBitmap()
        {
            WriteEvent(FromHBitmapId);
        }
    }
}
