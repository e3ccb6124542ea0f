/*
 * Expiration policy bound to an owning cache item through Initialize, with an expiry check and a
 * notification hook.
 */
namespace Zaldaren.Caching
{
    public interface ICacheItemExpiration
    {
        bool HasExpired();

        void Notify();

        void Initialize(ICacheItem owningCacheItem);
    }
}
