/*
 * Video encoding split into steps that can be cached. It derives a cache key from publish
 * arguments, tests whether a cached item is usable, encodes and returns a cacheable item, restores
 * from a cached item, and runs post-encoding actions that yield the encode-and-save results.
 */
using Zaldaren.Design.Video.Publish.Hls;

namespace Zaldaren.Design.Video.Publish.Encoding.Caching
{
    internal interface ICacheableVideoPublishingEncoder
    {
        string GetCacheKey(VideoPublishArgs e);

        bool IsCacheItemUsable(HlsVideoCacheItem item);

        HlsVideoCacheItem EncodeVideoAndGetCacheableItem(VideoPublishArgs e);

        void RestoreFromCacheItem(HlsVideoCacheItem item, VideoPublishArgs e);
        EncodeAndSaveResults PerformPostEncodingActions(HlsVideoCacheItem item, VideoPublishArgs e);
    }
}
