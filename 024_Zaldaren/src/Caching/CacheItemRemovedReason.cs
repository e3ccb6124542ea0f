namespace Zaldaren.Caching
{
    /// <summary>
    /// Specifies why a cached item was removed.
    /// </summary>
    public enum CacheItemRemovedReason
    {
        /// <summary>
        /// The item was removed from the cache because it's duration expired.
        /// </summary>  
        Expired,
        /// <summary>
        /// The item was removed from the cache by the system.
        /// </summary>
        Removed,
        /// <summary>
        /// The item was removed from the cache because it was the target
        /// of a scavenging operation.
        /// </summary>
        Scavenged,
        /// <summary>
        /// The item was removed from the cache because a dependent item was removed.
        /// </summary>
        Flushed,
        /// <summary>
        /// The cache removed reason is unknown.  This value will not be specified by the cache.
        /// </summary>
        Unknown = 9999
    }
}
