using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// Walks an asset user's references and tells the asset collection, through ConsumerAdded and
/// ConsumerRemoved messages, that the user now uses or no longer uses each asset. Weak references
/// don't count. Language is null, so the references of every language are taken.
/// </summary>
internal sealed class AssetUsageCountCalculator : IAssetUsageCalculator
{
    private readonly Dictionary<Guid, List<IAssetConsumer>> references = new();

    public ILanguage Language => null;

    public void AddReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
    {
        foreach (var guid in referencedAssetGuids)
        {
            AddReference(consumer, guid);
        }
    }

    public void AddReference(IAssetConsumer consumer, Guid assetGuid)
    {
        if (assetGuid == Guid.Empty)
            return;

        if (!references.TryGetValue(assetGuid, out var consumers))
        {
            references[assetGuid] = consumers = new List<IAssetConsumer>();
        }

        if (consumer != null && !consumers.Contains(consumer))
        {
            consumers.Add(consumer);
        }
    }

    public void AddWeakReference(IAssetConsumer consumer, params Guid[] referencedAssetGuids)
    {
    }

    public void IncrementUsageCountsForAssetUser(IAssetUser assetUser)
    {
        foreach (var (assetGuid, consumers) in Collect(assetUser))
        {
            ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerAdded(assetGuid, consumers));
        }
    }

    public void DecrementUsageCountsForAssetUser(IAssetUser assetUser)
    {
        foreach (var (assetGuid, consumers) in Collect(assetUser))
        {
            ApplicationDispatcher.Messages.Dispatch(new AssetMessages.ConsumerRemoved(assetGuid, consumers));
        }
    }

    private IEnumerable<(Guid, IAssetConsumer[])> Collect(IAssetUser assetUser)
    {
        references.Clear();
        assetUser?.AddAssetReference(this);
        return references
            .Select(pair => (pair.Key, pair.Value.Count > 0 ? pair.Value.ToArray() : new IAssetConsumer[] { assetUser }))
            .ToList();
    }
}
