using System;
using System.Linq;

namespace Zaldaren.Caching
{
    /// <summary>
    /// One cached value under its key, with its scavenging priority, the action that refreshes it
    /// when it is removed, and the expirations that end it.
    /// </summary>
    public class CacheItem<T> : ICovariantCacheItem<T>
    {
        private readonly ICacheItemExpiration[] expirations;

        public CacheItem(string key, T value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {
            Key = key;
            Value = value;
            ScavengingPriority = scavengingPriority;
            RefreshAction = refreshAction;
            this.expirations = expirations ?? new ICacheItemExpiration[0];
            LastAccessedTime = DateTime.Now;

            foreach (var expiration in this.expirations)
            {
                expiration.Initialize(this);
            }
        }

        public string Key { get; }

        public T Value { get; }

        public Type DataType => typeof(T);

        public DateTime LastAccessedTime { get; private set; }

        public ICacheItemRefreshAction RefreshAction { get; }

        public CacheItemPriority ScavengingPriority { get; }

        public bool WillBeExpired { get; set; }

        public bool EligibleForScavenging { get; private set; }

        public bool HasExpired()
        {
            return expirations.Any(expiration => expiration.HasExpired());
        }

        /// <summary>
        /// An item that must stay in the cache never becomes eligible.
        /// </summary>
        public void MakeEligibleForScavenging()
        {
            EligibleForScavenging = ScavengingPriority != CacheItemPriority.NotRemovable;
        }

        public void Refresh(CacheItemRemovedReason removalReason)
        {
            RefreshAction?.Refresh(Key, Value, removalReason);
        }

        /// <summary>
        /// A use of the item: it counts as fresh again and its expirations hear of it; an item
        /// taken out of the cache is left as it is.
        /// </summary>
        public void TouchedByUserAction(bool objectRemovedFromCache)
        {
            if (objectRemovedFromCache)
            {
                return;
            }

            LastAccessedTime = DateTime.Now;
            EligibleForScavenging = false;
            foreach (var expiration in expirations)
            {
                expiration.Notify();
            }
        }
    }
}
