/*
 * Callback that receives a removed entry's key, its last value and the removal reason.
 */
namespace Zaldaren.Caching
{
    public interface ICacheItemRefreshAction
    {
        void Refresh(string removedKey, object expiredValue, CacheItemRemovedReason removalReason);
    }
}
