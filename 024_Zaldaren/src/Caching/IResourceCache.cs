using System;

namespace Zaldaren.Caching
{
    /// <summary>
    /// Cache for project resources, with optional sliding expiration per entry.
    /// </summary>
    public interface IResourceCache : IDisposable
    {
        int Count { get; }

        /// <summary>
        /// The entry's value; null where there is none.
        /// </summary>
        object this[string key] { get; }

        bool Add<T>(string key, T value);

        bool Add<T>(string key, T value, TimeSpan slidingExpiration);

        void Flush();

        T Get<T>(string key);

        /// <summary>
        /// disposeItemImmediately lets the caller ask for the removed value to be disposed at once
        /// rather than later.
        /// </summary>
        void Remove(string key, bool disposeItemImmediately = false);
    }
}
