/*
 * Counted pool that creates MediaSampleVideoFrame objects on demand, each bound to the pool's
 * collector, and passes its limit to CountedPool.
 */
namespace Zaldaren.Replay.Platform
{

    internal class MediaSampleVideoFramePool:CountedPool<MediaSampleVideoFrame>
    {
        public MediaSampleVideoFramePool(int limit) : base(limit)
        {
        }

        protected override MediaSampleVideoFrame Create(IPoolCountedCollector<MediaSampleVideoFrame> collector)
        {
            return new MediaSampleVideoFrame(collector);
        }
    }
}
