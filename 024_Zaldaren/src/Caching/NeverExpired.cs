namespace Zaldaren.Caching
{
    /// <summary>
    /// The expiration of an item that stays until it is removed, scavenged or flushed.
    /// </summary>
    public sealed class NeverExpired : ICacheItemExpiration
    {
        public bool HasExpired() => false;

        public void Notify()
        {
        }

        public void Initialize(ICacheItem owningCacheItem)
        {
        }
    }
}
