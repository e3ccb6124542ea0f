/*
 * Stores a collapsed flag for each group in a slide's additional properties, under a key made from
 * a fixed prefix and the group key's Id. Save, Get and Prune do nothing when the slide, its legacy
 * slide or that property bag is null; in that case Get returns false.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class CollapsedPersistence : ICollapsedPersistence
{
    private const string KeyPrefix = "TriggersCollapsedPersistence_";

    public void Save(bool collapsed, IObjectGroupKey groupKey, ISlide slide)
    {
        var slideBase = slide?.LegacySlide;
        if (slideBase?.AdditionalProperties is null)
        {
            return;
        }

        slideBase.AdditionalProperties[BuildKey(groupKey)] = collapsed;
    }

    public bool Get(IObjectGroupKey groupKey, ISlide slide)
    {
        var slideBase = slide?.LegacySlide;
        if (slideBase?.AdditionalProperties is null)
        {
            return false;
        }

        // A null stored value reads as not collapsed.
        return (bool?)slideBase.AdditionalProperties[BuildKey(groupKey)] ?? false;
    }

    public void Prune(IEnumerable<IObjectGroupKey> groupKeys, ISlide slide)
    {
        var slideBase = slide?.LegacySlide;
        if (slideBase?.AdditionalProperties is null)
        {
            return;
        }

        var validKeys = new HashSet<string>(groupKeys.Select(BuildKey).ToList());

        // Keys are gathered with ToList before removal so the bag is not changed while being
        // enumerated; every prefixed key not built from the given group keys is removed.
        slideBase.AdditionalProperties
            .Where(pair => pair.Key.Contains(KeyPrefix))
            .Select(pair => pair.Key)
            .Where(key => key.Contains(KeyPrefix))
            .Where(key => !validKeys.Contains(key))
            .ToList()
            .ForEach(key =>
            {
                slideBase.AdditionalProperties.Remove(key);
            });
    }

    private static string BuildKey(IObjectGroupKey groupKey)
    {
        return $"{KeyPrefix}{groupKey.Id:N}";
    }
}
