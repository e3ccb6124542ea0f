namespace Zaldaren.Caching
{
    /// <summary>
    /// Specifies the business value of the cached data.
    /// </summary>
    public enum CacheItemPriority
    {
        /// <summary>
        /// Not used.
        /// </summary>
        None,
        /// <summary>
        /// Data that has a low business value.
        /// </summary>
        Low,
        /// <summary>
        /// Data that has a normal business value.
        /// </summary>
        Normal,
        /// <summary>
        /// Data that has a high business value.
        /// </summary>
        High,
        /// <summary>
        /// A directive to never scavenge the data.
        /// </summary>
        NotRemovable,
    }
}
