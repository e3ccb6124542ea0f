/*
 * Two-level cache that puts an in-memory cache in front of a persistent one and logs each step.
 * Reads try memory first and copy persistent hits into memory; writes, removals and flushes go to
 * memory first and then to the persistent store, so the two levels are kept in step.
 */
using Zaldaren.Caching;
using Zaldaren.Diagnostics;
using static Microsoft.Extensions.Logging.LoggerExtensions;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class Cache : ICache
    {
        private readonly ICache persistentCache;
        private readonly ICache inMemoryCache;

        public Cache(ICache persistentCache, ICache inMemoryCache)
        {
            this.persistentCache = persistentCache;
            this.inMemoryCache = inMemoryCache;
        }

        public void Dispose()
        {
            persistentCache.Dispose();
            inMemoryCache.Dispose();
        }

        public T Get<T>(string key)
        {
            Loggers.ThreeSixtyCaching.LogInformation("Cache.Get({CacheKey})", key);
            // A null result counts as a miss, and only then is the persistent cache asked.
            var value = inMemoryCache.Get<T>(key);
            if (value != null)
            {
                Loggers.ThreeSixtyCaching.LogInformation("Cache.Get({CacheKey}) Item found in in-memory cache, returning", key);
                return value;
            }

            value = persistentCache.Get<T>(key);
            if (value != null)
            {
                Loggers.ThreeSixtyCaching.LogInformation("Cache.Get({CacheKey}) Item found in persistent cache, adding to in-memory cache", key);
                // Promotes the hit so later reads of the same key are served from memory; a miss
                // on both levels returns the persistent cache's null.
                inMemoryCache.Add(key, value);
            }

            return value;
        }

        public void Add<T>(string key, T value)
        {
            Loggers.ThreeSixtyCaching.LogInformation("Cache.Add({CacheKey}, ...)", key);
            inMemoryCache.Add(key, value);
            Loggers.ThreeSixtyCaching.LogInformation("Cache.Add({CacheKey}, ...) added to in-memory cache", key);
            // If this persistent write throws, the value is already in memory and stays there
            // until it is removed or flushed.
            persistentCache.Add(key, value);
            Loggers.ThreeSixtyCaching.LogInformation("Cache.Add({CacheKey}, ...) added to persistent cache", key);
        }

        public void Flush()
        {
            inMemoryCache.Flush();
            Loggers.ThreeSixtyCaching.LogInformation("Flushed the in-memory cache");
            persistentCache.Flush();
            Loggers.ThreeSixtyCaching.LogInformation("Flushed the persistent cache");
        }

        public void Remove(string key)
        {
            // A null key is logged as an empty string but is still passed unchanged to both
            // caches.
            Loggers.ThreeSixtyCaching.LogInformation("Cache.Remove({CacheKey})", key ?? string.Empty);
            inMemoryCache.Remove(key);
            Loggers.ThreeSixtyCaching.LogInformation("Cache.Remove({CacheKey}) removed from in-memory cache", key ?? string.Empty);
            persistentCache.Remove(key);
            Loggers.ThreeSixtyCaching.LogInformation("Cache.Remove({CacheKey}) removed from persistent cache", key ?? string.Empty);
        }
    }
}
