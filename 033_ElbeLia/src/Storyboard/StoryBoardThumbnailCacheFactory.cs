/*
 * Each call builds a new, separate thumbnail cache on a NullBackingStore. It allows 500 entries
 * before scavenging, removes 10 per scavenge, and polls expirations every 60 seconds.
 */
using Zaldaren.Caching.BackingStoreImplementations;

namespace ElbeLia.Storyboard
{
    internal sealed class StoryboardThumbnailCacheFactory : IStoryboardThumbnailCacheFactory
    {
        private const int MaximumElementsInCacheBeforeScavenging = 500;
        private const int NumberToRemoveWhenScavenging = 10;
        private const int ExpirationPollFrequencyInSeconds = 60;

        public IStoryboardThumbnailCache CreateCache()
        {
            return new StoryboardThumbnailCache(new NullBackingStore(), MaximumElementsInCacheBeforeScavenging, NumberToRemoveWhenScavenging, ExpirationPollFrequencyInSeconds);
        }
    }
}
