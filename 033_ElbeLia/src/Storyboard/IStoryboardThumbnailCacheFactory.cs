/*
 * Factory that returns an IStoryboardThumbnailCache from CreateCache.
 */
using ElbeLia.AI;

namespace ElbeLia.Storyboard;

public interface IStoryboardThumbnailCacheFactory
{
    IStoryboardThumbnailCache CreateCache();
}
