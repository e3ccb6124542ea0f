/*
 * Builds the shared cache from a persistent cache and an in-memory cache, registering a bitmap
 * resolver for serialization first; Dispose releases that cache.
 */
using Zaldaren.Caching;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class CacheFactory : ICacheFactory
    {
        public ICache Cache { get; }

        public CacheFactory(ICache persistentCache, ICache inMemoryCache)
        {
            SerializationUtility.AddCustomResolver(BitmapPrimitiveResolver.Instance);
            this.Cache = new Cache(persistentCache, inMemoryCache);
        }

        public void Dispose()
        {
            this.Cache.Dispose();
        }
    }
}
