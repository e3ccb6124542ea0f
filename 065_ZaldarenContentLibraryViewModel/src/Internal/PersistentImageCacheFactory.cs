/*
 * Opens the isolated storage area for the persistent image cache and resets it if it was created
 * before a fixed cutoff. It then wraps a cache manager, built with the shared size, scavenging and
 * expiry-poll settings, in a PersistentImageCache.
 */
using System;
using Zaldaren.Caching;
using Zaldaren.Caching.BackingStoreImplementations;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class PersistentImageCacheFactory : IPersistentImageCacheFactory
    {
        // Bumping this name will trigger a cache flush. Use this if there are any changes to invalidate cached items.
        const string PersistentCacheStorageAreaName = "a64b09e9";

        /// <summary>
        /// The Obsolete attribute with error set makes every call to this method a compile-time
        /// error.
        /// </summary>
        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", error: true)]
        public IPersistentImageCache CreateCache()
        {
            var storage = new IsolatedStorageBackingStore(PersistentCacheStorageAreaName);

            // Compares the store's creation time, in local time, against a fixed local cutoff. An
            // older store is reset before the cache manager is built on it.
            if (storage.CreationTime.ToLocalTime() < new DateTime(2026, 2, 10, 0, 0, 0, DateTimeKind.Local))
            {
                storage.Reset();
            }

            var cacheManager = CacheManagerFactory
                .Create(
                    storage,
                    CacheConstants.PersistentCacheMaxNumItems,
                    CacheConstants.PersistentCacheNumItemsToScavenge,
                    Convert.ToInt32(CacheConstants.PersistentCacheItemExpirationPollFrequency.TotalSeconds));

            return new PersistentImageCache(cacheManager);
        }
    }
}
