using System;
using System.Collections.Concurrent;

namespace Zaldaren.Caching
{
    /// <summary>
    /// A cache of typed values kept in memory for the process (the content library's thumbnails and
    /// catalogues); a missing key reads as the type's default.
    /// </summary>
    public sealed class InMemoryCache : IInMemoryCache
    {
        private readonly ConcurrentDictionary<string, object> items = new ConcurrentDictionary<string, object>();

        public T Get<T>(string key) => items.TryGetValue(key, out var value) ? (T)value : default;

        public void Add<T>(string key, T value) => items[key] = value;

        public T GetOrCreate<T>(string key, Func<T> creationFunction) => (T)items.GetOrAdd(key, _ => creationFunction());

        public void Flush() => items.Clear();

        public void Remove(string key) => items.TryRemove(key, out _);

        public void Dispose() => Flush();
    }
}
