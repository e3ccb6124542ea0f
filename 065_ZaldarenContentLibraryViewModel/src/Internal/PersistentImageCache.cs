/*
 * Wraps an ICacheManager for image data and passes adds, removes and flushes straight through. A
 * read that fails with an I/O, isolated storage or MessagePack serialization error anywhere in the
 * exception chain is logged, the damaged entry is removed, and default is returned as a miss.
 * Other exceptions propagate to the caller.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using Zaldaren.Caching;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;
using MessagePack;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class PersistentImageCache : IPersistentImageCache
    {
        readonly ICacheManager cacheManager;

        public PersistentImageCache(ICacheManager cacheManager)
        {
            this.cacheManager = cacheManager;
        }

        public void Dispose()
        {
            cacheManager.Dispose();
        }

        public T Get<T>(string key)
        {
            try
            {
                return cacheManager.GetData<T>(key);
            }
            catch (Exception ex) when (IsRecoverableCacheReadException(ex))
            {
                try
                {
                    Loggers.ThreeSixtyCaching.LogError(ex, "{CacheManagerName}.GetData({Key}) threw a recoverable exception", nameof(ICacheManager), key);

                    // Drops the unreadable entry, so the next Get for this key is a plain miss
                    // instead of failing again.
                    Remove(key);
                }
                catch
                {
                    // Intentionally swallow exceptions from cache cleanup.
                }
            }

            return default;
        }

        public void Add<T>(string key, T value)
        {
            cacheManager.Add(key, value);
        }

        public void Flush()
        {
            cacheManager.Flush();
        }

        public void Remove(string key)
        {
            cacheManager.Remove(key, false);
        }

        static bool IsRecoverableCacheReadException(Exception ex)
        {
            // Walks the InnerException chain, so a wrapped error, such as an IOException inside
            // another exception, also counts as recoverable.
            while (ex != null)
            {
                if (ex is IOException || ex is IsolatedStorageException || ex is MessagePackSerializationException)
                {
                    return true;
                }

                ex = ex.InnerException;
            }

            return false;
        }
    }
}
