using Zaldaren.Caching;

namespace ElbeLia.Storyboard
{
    /// <summary>
    /// Cache for slide thumbnails
    /// </summary>
    internal sealed class StoryboardThumbnailCache : ResourceCache, IStoryboardThumbnailCache
    {
        public StoryboardThumbnailCache(IBackingStore backingStore, int maximumElementsInCacheBeforeScavenging, int numberToRemoveWhenScavenging, int expirationPollFrequencyInSeconds) : base(backingStore, maximumElementsInCacheBeforeScavenging, numberToRemoveWhenScavenging, expirationPollFrequencyInSeconds)
        {
        }
    }
}
