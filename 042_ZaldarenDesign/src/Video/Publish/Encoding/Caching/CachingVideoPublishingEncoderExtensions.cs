/*
 * Fluent helper that wraps a cacheable encoder and its logger in a CachingVideoPublishingEncoder.
 */
using Serilog;

namespace Zaldaren.Design.Video.Publish.Encoding.Caching
{
    internal static class CachingVideoPublishingEncoderExtensions
    {
        public static IVideoPublishingEncoder WithCaching(this ICacheableVideoPublishingEncoder cacheableEncoder, ILogger logger)
            => new CachingVideoPublishingEncoder(cacheableEncoder, logger);
    }
}
