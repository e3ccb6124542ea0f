/*
 * Declares how a cache key string is computed from slide metadata and a cache item type.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Templates
{
    public interface ICacheKeyCalculator
    {
        string Calculate(ISlideMeta slideMeta, CacheItemType cacheItemType);
    }
}
