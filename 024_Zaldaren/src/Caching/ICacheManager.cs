/*
 * Disposable cache front with typed add and get, flush, and a removal that can dispose the item at
 * once.
 */
namespace Zaldaren.Caching
{
    using System;

    public interface ICacheManager : IDisposable
    {
        void Add<T>(string key, T value);

        void Flush();

        T GetData<T>(string key);

        void Remove(string key, bool disposeItemImmediately = false);
    }
}
