/*
 * Declares how a cache key string is computed from a team slide item id and a cache item type.
 */
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides
{
    public interface ICacheKeyCalculator
    {
        string Calculate(string teamSlideItemId, CacheItemType cacheItemType);
    }
}
