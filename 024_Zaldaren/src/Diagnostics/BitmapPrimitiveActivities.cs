/*
 * Writes the start event of a bitmap primitive operation at once, then passes the matching stop
 * method uncalled to Create together with the activity type.
 */
namespace Zaldaren.Diagnostics
{
    internal sealed class BitmapPrimitiveActivities : Activities<IBitmapPrimitiveEventSource>, IBitmapPrimitiveActivities
    {
        public BitmapPrimitiveActivities(IBitmapPrimitiveEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity AllocateBuffer(int bufferSize)
        {
            // bufferSize goes only into the start event; the stop event carries no payload.
            EventSource.AllocateBufferStart(bufferSize);
            return Create(ActivityType.BitmapPrimitiveAllocateBuffer, EventSource.AllocateBufferStop);
        }

        public IActivity FreeBuffer()
        {
            EventSource.FreeBufferStart();
            return Create(ActivityType.BitmapPrimitiveFreeBuffer, EventSource.FreeBufferStop);
        }
    }
}
