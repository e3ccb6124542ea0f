/*
 * Key-based cache contract with typed get, add, remove and flush; the in-memory variant adds
 * get-or-create through a factory delegate.
 */
using System;

namespace Zaldaren.Caching
{
    public interface ICache : IDisposable
    {
        T Get<T>(string key);

        void Add<T>(string key, T value);

        void Flush();

        void Remove(string key);
    }

    public interface IInMemoryCache : ICache
    {
        T GetOrCreate<T>(string key, Func<T> creationFunction);
    }
}
