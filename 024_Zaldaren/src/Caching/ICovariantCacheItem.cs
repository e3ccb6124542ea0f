/*
 * Cache item with a covariant Value, so an item of a derived type can be read as its base type.
 */
namespace Zaldaren.Caching
{
    public interface ICovariantCacheItem<out T> : ICacheItem
    {
        T Value { get; }
    }

}
