/*
 * Pool for MediaSampleAudioFrame objects. Its Create builds a new frame tied to the pool's
 * collector, and the limit is passed straight to CountedPool.
 */
namespace Zaldaren.Replay.Platform
{

    internal class MediaSampleAudioFramePool : CountedPool<MediaSampleAudioFrame>
    {
        public MediaSampleAudioFramePool(int limit)
            : base(limit)
        { }

        protected override MediaSampleAudioFrame Create(IPoolCountedCollector<MediaSampleAudioFrame> collector)
        {
            return new MediaSampleAudioFrame(collector);
        }
    }
}
