/*
 * Exposes the cache contents as a Hashtable and removes a keyed entry with a stated reason.
 */
namespace Zaldaren.Caching
{
    using System.Collections;

    public interface ICacheOperations
    {
        Hashtable CurrentCacheState { get; }

        void RemoveItemFromCache(string key, CacheItemRemovedReason removalReason);
    }
}
