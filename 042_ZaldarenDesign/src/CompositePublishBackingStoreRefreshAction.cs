/*
 * Fans one cache-removal callback out to several publish backing store refresh actions, running
 * each one in the order it was supplied.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Caching;

namespace Zaldaren.Design;

internal sealed class CompositePublishBackingStoreRefreshAction : ICacheItemRefreshAction
{
    public IReadOnlyCollection<PublishBackingStoreRefreshAction> RefreshActions { get; }

    public CompositePublishBackingStoreRefreshAction(IEnumerable<PublishBackingStoreRefreshAction> refreshActions)
    {
        // Materialises the sequence once, so a deferred source is not re-enumerated on every
        // refresh.
        RefreshActions = refreshActions.ToList();
    }

    public void Refresh(string removedKey, object? expiredValue, CacheItemRemovedReason removalReason)
    {
        foreach (var action in RefreshActions)
        {
            action.Refresh(removedKey, expiredValue, removalReason);
        }
    }
}
