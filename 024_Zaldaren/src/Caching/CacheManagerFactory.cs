namespace Zaldaren.Caching
{
    /// <summary>
    /// Makes a cache manager over a backing store.
    /// </summary>
    public static class CacheManagerFactory
    {
        public static CacheManager Create(IBackingStore backingStore, int maximumElementsInCacheBeforeScavenging,
            int numberToRemoveWhenScavenging, int expirationPollFrequencyInSeconds)
        {
            return new CacheManager(backingStore, maximumElementsInCacheBeforeScavenging, numberToRemoveWhenScavenging,
                expirationPollFrequencyInSeconds);
        }
    }
}
