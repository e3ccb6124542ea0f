/*
 * Wraps a CacheManager built by CacheManagerFactory, exposing only typed add, get, flush and
 * dispose.
 */
using Zaldaren.Caching;

namespace ElbeLia.Storyboard
{
    /// <summary>
    /// Cache for slide thumbnails
    /// </summary>
    internal sealed class StoryboardThumbnailCache : IStoryboardThumbnailCache
    {
        private readonly CacheManager cacheManager;

        /// <summary>
        /// All four arguments go unchanged to CacheManagerFactory.Create; this class adds no limits
        /// of its own.
        /// </summary>
        public StoryboardThumbnailCache(IBackingStore backingStore, int maximumElementsInCacheBeforeScavenging, int numberToRemoveWhenScavenging, int expirationPollFrequencyInSeconds)
        {
            cacheManager = CacheManagerFactory.Create(backingStore, maximumElementsInCacheBeforeScavenging, numberToRemoveWhenScavenging, expirationPollFrequencyInSeconds);
        }

        public void Add<T>(string key, T value) => cacheManager.Add(key, value);

        /// <summary>
        /// Whatever CacheManager.GetData returns for the key is passed straight through.
        /// </summary>
        public T Get<T>(string key) => cacheManager.GetData<T>(key);

        public void Flush() => cacheManager.Flush();

        public void Dispose() => cacheManager.Dispose();
    }
}
