using System;
using Serilog;
using Zaldaren.Design.Video.Publish.Hls;

namespace Zaldaren.Design.Video.Publish.Encoding.Caching
{
    /// <summary>
    /// Puts the publish cache in front of an encoder: a video whose cache key has a usable item in
    /// the player service's cache is restored from it instead of being encoded again; a new encode
    /// is stored under its key. Either way the encoder's post-encoding actions give the results.
    /// </summary>
    internal sealed class CachingVideoPublishingEncoder : IVideoPublishingEncoder
    {
        private readonly ICacheableVideoPublishingEncoder encoder;
        private readonly ILogger logger;

        public CachingVideoPublishingEncoder(ICacheableVideoPublishingEncoder encoder, ILogger logger)
        {
            this.encoder = encoder ?? throw new ArgumentNullException(nameof(encoder));
            this.logger = logger;
        }

        public EncodeAndSaveResults EncodeAndSave(VideoPublishArgs e)
        {
            var cache = e.Service?.Cache;
            var cacheKey = cache != null ? encoder.GetCacheKey(e) : null;

            var item = cacheKey != null ? cache.Get<HlsVideoCacheItem>(cacheKey) : null;
            if (item != null && encoder.IsCacheItemUsable(item))
            {
                try
                {
                    encoder.RestoreFromCacheItem(item, e);
                    logger?.Debug("Video {CacheKey} restored from the publish cache", cacheKey);
                }
                catch (Exception ex)
                {
                    // A cached item that cannot be put back is encoded again.
                    logger?.Warning(ex, "Video {CacheKey} could not be restored from the publish cache", cacheKey);
                    item = null;
                }
            }
            else
            {
                item = null;
            }

            if (item == null)
            {
                item = encoder.EncodeVideoAndGetCacheableItem(e);
                if (item != null && cacheKey != null)
                {
                    cache.Add(cacheKey, item);
                }
            }

            return encoder.PerformPostEncodingActions(item, e);
        }
    }
}
