/*
 * Wraps a cache manager built by CacheManagerFactory and adds add and hit counters and a recovery
 * rule. An exception from adding or reading, or an out-of-memory notification, flushes the whole
 * cache and empties the publish and preview scratch folders. The constructor subscribes to the
 * notification. Dispose unsubscribes and drops the manager. Publish backing items and HLS video
 * items are stored with their own refresh actions, and other values get none.
 */
using System.Linq;
using System;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Caching;
using Zaldaren.Design.Video.Publish.Hls;
using Zaldaren.IO;
using static Zaldaren.Instances;
using Zaldaren.Player;
using Zaldaren.Timeline;

namespace Zaldaren.Design
{
    public sealed class PlayerCache : IPlayerCache, IDisposable
    {
        private CacheManager CacheManager;

        public PlayerCache(IBackingStore backingStore, int maximumElementsInCacheBeforeScavenging, int numberToRemoveWhenScavenging, int expirationPollFrequencyInSeconds)
        {
            CacheManager = CacheManagerFactory.Create(backingStore, maximumElementsInCacheBeforeScavenging, numberToRemoveWhenScavenging, expirationPollFrequencyInSeconds);

            // The handler is removed again in Dispose.
            OutOfMemoryExceptionNotificationProvider.OnOutOfMemoryException += OutOfMemoryNotification;
        }

        public int Count => CacheManager.Count;

        public int CacheAdds { get; private set; }
        public int CacheRetrievals { get; private set; }

        public void Dispose()
        {
            OutOfMemoryExceptionNotificationProvider.OnOutOfMemoryException -= OutOfMemoryNotification;
            CacheManager?.Dispose();
            CacheManager = null;
        }

        public void Add<T>(string key, T value, CacheItemPriority priority = CacheItemPriority.Normal)
        {
            // This overload always supplies a single NeverExpired expiration.
            Add(key, value, priority, new NeverExpired());
        }

        public void Add<T>(string key, T value, CacheItemPriority scavengingPriority, params ICacheItemExpiration[] expirations)
        {
            ICacheItemRefreshAction cacheItemRefreshAction = null;

            if (value is PublishBackingStoreItem backingItem)
            {
                // Backing items whose byte array is shorter than 1024 bytes are not cached at all,
                // and CacheAdds is not incremented. An item with null Bytes still goes through.
                if (backingItem.Bytes != null && backingItem.Bytes.Length < 1024)
                {
                    return;
                }
                cacheItemRefreshAction = backingItem.GetCacheItemRefreshAction();
            }
            else if (value is HlsVideoCacheItem hlsVideoItem)
            {
                cacheItemRefreshAction = hlsVideoItem.GetCacheItemRefreshAction();
            }

            try
            {
                CacheManager.Add(key, value, scavengingPriority, cacheItemRefreshAction, expirations);
                CacheAdds++;
            }
            catch
            {
                // A failed add clears everything instead of rethrowing, so the caller gets no sign
                // that the item is missing. CacheAdds counts only successful adds.
                Flush();
            }
        }

        public void ResetCacheStatistics()
        {
            CacheAdds = 0;
            CacheRetrievals = 0;
        }

        public void Flush()
        {
            // Exceptions from the manager or from the folder cleanup are swallowed. If the manager
            // flush throws, the scratch folders are left as they are.
            try
            {
                CacheManager.Flush();
                EmptyScratchFolders();
            }
            catch
            {
            }
        }

        public T Get<T>(string key)
        {
            try
            {
                var result = CacheManager.GetData<T>(key);
                // A null result is a miss and is not counted. For a non-nullable value type T the
                // check is always true, so every read that does not throw counts.
                if (result != null)
                {
                    CacheRetrievals++;
                }
                return result;
            }
            catch
            {
                Flush();
                return default;
            }
        }

        public void Remove(string key)
        {
            CacheManager.Remove(key, false);
        }

        private static void EmptyScratchFolders()
        {
            DirectoryUtils.TryEmptyDirectory(WorkingPublishFolder.PublishScratchDirectory);
            DirectoryUtils.TryEmptyDirectory(WorkingPublishFolder.PreviewScratchDirectory);
        }

        private void OutOfMemoryNotification(object sender, EventArgs e)
        {
            Flush();
        }
    }
}
