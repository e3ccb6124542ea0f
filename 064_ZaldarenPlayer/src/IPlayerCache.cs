/*
 * Defines a disposable keyed cache with typed add and get, removal and flushing. It also keeps
 * counters for items, adds and retrievals, and those statistics can be reset.
 */
using Zaldaren.Caching;
using System;

namespace Zaldaren.Player;

public interface IPlayerCache : IDisposable
{
    int Count { get; }
    int CacheAdds { get; }
    int CacheRetrievals { get; }

    void Add<T>(string key, T value, CacheItemPriority priority = CacheItemPriority.Normal);

    T Get<T>(string key);

    void Remove(string key);

    void ResetCacheStatistics();

    void Flush();
}
