using Zaldaren.ContentLibrary.ViewModel.TeamSlides;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    /// <summary>
    /// Builds cache keys by appending the item type name to the item id.
    /// </summary>
    sealed class CacheKeyCalculator : ICacheKeyCalculator
    {
        public string Calculate(string teamSlideItemId, CacheItemType cacheItemType)
        {
            // Plain concatenation with no separator, e.g. id "abc" and type Thumbnail give
            // "abcThumbnail".
            return teamSlideItemId + cacheItemType.ToString();
        }
    }
}
