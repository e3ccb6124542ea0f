using System.Collections;

namespace Zaldaren.Caching.BackingStoreImplementations
{
    /// <summary>
    /// The backing store of a memory-only cache: it keeps nothing, so the cache starts empty and
    /// its items live in memory alone.
    /// </summary>
    public sealed class NullBackingStore : IBackingStore
    {
        public CacheItem<T> Add<T>(CacheItem<T> newCacheItem) => newCacheItem;

        public void Remove(string key)
        {
        }

        public void UpdateLastAccessedTime(string key)
        {
        }

        public void Flush()
        {
        }

        public Hashtable Load() => new Hashtable();

        public int Count => 0;

        public void Dispose()
        {
        }
    }
}
