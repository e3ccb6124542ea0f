/*
 * Writes the start event for a bitmap wrapper operation first, then passes the matching stop
 * method, uncalled, to Create with the activity type. The returned activity stands for the running
 * operation.
 */
namespace Zaldaren.Diagnostics
{
    internal sealed class BitmapWrapperActivities : Activities<IBitmapWrapperEventSource>, IBitmapWrapperActivities
    {
        public BitmapWrapperActivities(IBitmapWrapperEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity AllocateBuffer(long bufferSize, int bufferType, bool encoded)
        {
            // All three allocation arguments go into the start event only.
            EventSource.AllocateBufferStart(bufferSize, bufferType, encoded);
            return Create(ActivityType.BitmapWrapperAllocateBuffer, EventSource.AllocateBufferStop);
        }

        public IActivity FreeBuffer()
        {
            EventSource.FreeBufferStart();
            return Create(ActivityType.BitmapWrapperFreeBuffer, EventSource.FreeBufferStop);
        }

        public IActivity DeepCopy()
        {
            EventSource.DeepCopyStart();
            return Create(ActivityType.BitmapWrapperDeepCopy, EventSource.DeepCopyStop);
        }
    }
}
