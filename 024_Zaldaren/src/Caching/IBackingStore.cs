using System;
using System.Collections;

namespace Zaldaren.Caching
{
    /// <summary>
    /// Persistent storage behind a cache; Load returns the stored entries as a Hashtable.
    /// </summary>
    public interface IBackingStore : IDisposable
    {
        CacheItem<T> Add<T>(CacheItem<T> newCacheItem);
        void Remove(string key);
        /// <summary>
        /// Records access time so the stored entry reflects recent use.
        /// </summary>
        void UpdateLastAccessedTime(string key);
        void Flush();
        Hashtable Load();

        /// <summary>
        /// Returns the number of items in the store.
        /// </summary>
        int Count { get; }
    }
}
