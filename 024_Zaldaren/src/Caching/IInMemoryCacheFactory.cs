/*
 * Factory method returning an in-memory cache.
 */
namespace Zaldaren.Caching
{
    public interface IInMemoryCacheFactory
    {
        IInMemoryCache CreateCache();
    }
}
