using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Zaldaren.Caching
{
    /// <summary>
    /// A cache of keyed items held in memory and written through to a backing store (which may
    /// keep them between sessions). Past the maximum count, the items of lowest priority and
    /// oldest use are scavenged; expired items are removed when read and on each poll. A removed
    /// item's refresh action is told why it went.
    /// </summary>
    public sealed class CacheManager : ICacheManager
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, ICacheItem> items = new Dictionary<string, ICacheItem>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly IBackingStore backingStore;
        private readonly int maximumElementsInCacheBeforeScavenging;
        private readonly int numberToRemoveWhenScavenging;
        private Timer expirationTimer;

        public CacheManager(IBackingStore backingStore, int maximumElementsInCacheBeforeScavenging,
            int numberToRemoveWhenScavenging, int expirationPollFrequencyInSeconds)
        {
            this.backingStore = backingStore;
            this.maximumElementsInCacheBeforeScavenging = maximumElementsInCacheBeforeScavenging;
            this.numberToRemoveWhenScavenging = Math.Max(1, numberToRemoveWhenScavenging);

            var stored = backingStore?.Load() ?? new Hashtable();
            foreach (DictionaryEntry entry in stored)
            {
                if (entry.Key is string key && entry.Value is CacheItem<object> item)
                {
                    items[key] = item;
                    values[key] = item.Value;
                }
            }

            if (expirationPollFrequencyInSeconds > 0)
            {
                var period = TimeSpan.FromSeconds(expirationPollFrequencyInSeconds);
                expirationTimer = new Timer(_ => RemoveExpiredItems(), null, period, period);
            }
        }

        public int Count
        {
            get
            {
                lock (syncRoot)
                {
                    return items.Count;
                }
            }
        }

        public void Add<T>(string key, T value)
        {
            Add(key, value, CacheItemPriority.Normal, null, new NeverExpired());
        }

        public void Add<T>(string key, T value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction,
            params ICacheItemExpiration[] expirations)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));

            var item = new CacheItem<T>(key, value, scavengingPriority, refreshAction, expirations);
            var removed = new List<(ICacheItem Item, object Value, CacheItemRemovedReason Reason)>();
            lock (syncRoot)
            {
                // A new value under a key that is already held takes the old one's place; the old
                // item isn't refreshed, as its key stays in the cache.
                if (items.ContainsKey(key))
                {
                    RemoveCore(key);
                }

                items[key] = item;
                values[key] = value;
                backingStore?.Add(item);

                if (items.Count > maximumElementsInCacheBeforeScavenging)
                {
                    removed.AddRange(Scavenge());
                }
            }

            Refresh(removed);
        }

        public T GetData<T>(string key)
        {
            ICacheItem expired = null;
            object expiredValue = null;
            lock (syncRoot)
            {
                if (key == null || !items.TryGetValue(key, out var item))
                    return default;

                if (item.HasExpired())
                {
                    expired = item;
                    expiredValue = values[key];
                    RemoveCore(key);
                }
                else
                {
                    item.TouchedByUserAction(false);
                    backingStore?.UpdateLastAccessedTime(key);
                    return values[key] is T typed ? typed : default;
                }
            }

            expired.Refresh(CacheItemRemovedReason.Expired);
            (expiredValue as IDisposable)?.Dispose();
            return default;
        }

        public void Remove(string key, bool disposeItemImmediately = false)
        {
            ICacheItem item;
            object value;
            lock (syncRoot)
            {
                if (key == null || !items.TryGetValue(key, out item))
                    return;
                value = values[key];
                RemoveCore(key);
            }

            item.Refresh(CacheItemRemovedReason.Removed);
            if (disposeItemImmediately)
                (value as IDisposable)?.Dispose();
        }

        public void Flush()
        {
            List<ICacheItem> flushed;
            lock (syncRoot)
            {
                flushed = items.Values.ToList();
                items.Clear();
                values.Clear();
                backingStore?.Flush();
            }

            foreach (var item in flushed)
            {
                item.Refresh(CacheItemRemovedReason.Flushed);
            }
        }

        public void Dispose()
        {
            expirationTimer?.Dispose();
            expirationTimer = null;
            backingStore?.Dispose();
        }

        private void RemoveCore(string key)
        {
            items.Remove(key);
            values.Remove(key);
            backingStore?.Remove(key);
        }

        /// <summary>
        /// Removes the scavengeable items of lowest priority and oldest use until the count is
        /// back at the maximum less the number to remove.
        /// </summary>
        private List<(ICacheItem, object, CacheItemRemovedReason)> Scavenge()
        {
            foreach (var item in items.Values)
            {
                item.MakeEligibleForScavenging();
            }

            var victims = items.Values
                .Where(item => item.EligibleForScavenging)
                .OrderBy(item => item.ScavengingPriority)
                .ThenBy(item => item.LastAccessedTime)
                .Take(numberToRemoveWhenScavenging)
                .ToList();

            var removed = new List<(ICacheItem, object, CacheItemRemovedReason)>();
            foreach (var victim in victims)
            {
                removed.Add((victim, values[victim.Key], CacheItemRemovedReason.Scavenged));
                RemoveCore(victim.Key);
            }

            return removed;
        }

        private void RemoveExpiredItems()
        {
            var removed = new List<(ICacheItem, object, CacheItemRemovedReason)>();
            lock (syncRoot)
            {
                foreach (var item in items.Values.Where(item => item.HasExpired()).ToList())
                {
                    removed.Add((item, values[item.Key], CacheItemRemovedReason.Expired));
                    RemoveCore(item.Key);
                }
            }

            Refresh(removed);
        }

        private static void Refresh(List<(ICacheItem Item, object Value, CacheItemRemovedReason Reason)> removed)
        {
            foreach (var (item, value, reason) in removed)
            {
                item.Refresh(reason);
                (value as IDisposable)?.Dispose();
            }
        }
    }
}
