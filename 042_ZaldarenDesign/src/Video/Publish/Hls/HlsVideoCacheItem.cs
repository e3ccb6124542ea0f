/*
 * Groups the files of one HLS output, one sub-item per relative path under the output directory,
 * and merges their backing-store refresh actions.
 */
using System.Linq;
using Zaldaren.Caching;
using System.Collections.Generic;

namespace Zaldaren.Design.Video.Publish.Hls;

internal sealed class HlsVideoCacheItem
{
    public HlsVideoCacheItem(string outputDirectory, IEnumerable<string> relativePaths) => SubItems = relativePaths.Select(relPath => new HlsVideoCacheSubItem(outputDirectory, relPath)).ToList();

    public HlsVideoCacheItem(IEnumerable<HlsVideoCacheSubItem> subItems) => SubItems = subItems;

    public IEnumerable<HlsVideoCacheSubItem> SubItems { get; }

    internal ICacheItemRefreshAction GetCacheItemRefreshAction()
    {
        // OfType drops nulls and actions of other types; the result is null when no sub-item
        // yields a PublishBackingStoreRefreshAction.
        var actions = SubItems?
            .Select(subItem => subItem?.StoreItem?.GetCacheItemRefreshAction())
            .OfType<PublishBackingStoreRefreshAction>()
            .ToList();

        return actions?.Count > 0 ? new CompositePublishBackingStoreRefreshAction(actions) : null;
    }
}
