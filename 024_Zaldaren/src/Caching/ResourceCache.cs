using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Caching
{
    /// <summary>
    /// An in-memory resource cache: each entry is kept while it is read within its sliding
    /// expiration (none for entries added without one). Entries the cache drops (expired,
    /// replaced, flushed or removed immediately) are disposed where they are disposable; Add
    /// returns true, as the cache then owns the value. The container gives each project its own.
    /// </summary>
    public sealed class ResourceCache : IProjectResourceCache
    {
        /// <summary>
        /// The sliding expiration of the design part's image and frame entries.
        /// </summary>
        public static readonly TimeSpan DefaultSlidingTime = TimeSpan.FromMinutes(2);

        private readonly object syncRoot = new object();
        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

        public int Count
        {
            get
            {
                lock (syncRoot)
                {
                    RemoveExpired();
                    return entries.Count;
                }
            }
        }

        public object this[string key]
        {
            get
            {
                lock (syncRoot)
                {
                    return TryGet(key, out var value) ? value : null;
                }
            }
        }

        public bool Add<T>(string key, T value) => Add(key, value, TimeSpan.Zero);

        public bool Add<T>(string key, T value, TimeSpan slidingExpiration)
        {
            lock (syncRoot)
            {
                if (entries.TryGetValue(key, out var old) && !ReferenceEquals(old.Value, value))
                {
                    (old.Value as IDisposable)?.Dispose();
                }

                entries[key] = new Entry(value, slidingExpiration);
                return true;
            }
        }

        public T Get<T>(string key)
        {
            lock (syncRoot)
            {
                return TryGet(key, out var value) && value is T typed ? typed : default;
            }
        }

        /// <summary>
        /// Takes the entry out; it is disposed only when disposeItemImmediately, as a painter may
        /// still hold it.
        /// </summary>
        public void Remove(string key, bool disposeItemImmediately = false)
        {
            lock (syncRoot)
            {
                if (entries.TryGetValue(key, out var entry))
                {
                    entries.Remove(key);
                    if (disposeItemImmediately)
                    {
                        (entry.Value as IDisposable)?.Dispose();
                    }
                }
            }
        }

        public void Flush()
        {
            lock (syncRoot)
            {
                foreach (var entry in entries.Values)
                {
                    (entry.Value as IDisposable)?.Dispose();
                }

                entries.Clear();
            }
        }

        public void Dispose() => Flush();

        private bool TryGet(string key, out object value)
        {
            value = null;
            if (key == null || !entries.TryGetValue(key, out var entry))
            {
                return false;
            }

            if (entry.Expired)
            {
                entries.Remove(key);
                (entry.Value as IDisposable)?.Dispose();
                return false;
            }

            entry.LastAccess = DateTime.UtcNow;
            value = entry.Value;
            return true;
        }

        private void RemoveExpired()
        {
            foreach (var key in entries.Where(pair => pair.Value.Expired).Select(pair => pair.Key).ToList())
            {
                (entries[key].Value as IDisposable)?.Dispose();
                entries.Remove(key);
            }
        }

        private sealed class Entry
        {
            public Entry(object value, TimeSpan slidingExpiration)
            {
                Value = value;
                SlidingExpiration = slidingExpiration;
                LastAccess = DateTime.UtcNow;
            }

            public object Value { get; }

            public TimeSpan SlidingExpiration { get; }

            public DateTime LastAccess { get; set; }

            public bool Expired => SlidingExpiration > TimeSpan.Zero && DateTime.UtcNow - LastAccess > SlidingExpiration;
        }
    }
}
