/*
 * Keeps, for one primary asset, a map from culture name to the GUID of a per-language variant
 * asset, plus a cache of the resolved assets. Lookups fall back to the primary asset when a
 * culture has no entry or is the primary language. Each change to a culture's variant first
 * reports the old variant's consumers as removed and then reports the new variant's consumers as
 * added, closed captions included, so listeners track which assets are in use. The map is written
 * to and read from both XML and SerializationInfo.
 */
using System.Collections.Concurrent;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

public sealed class AssetVariants : IXElementCreator
{
    public IAsset? PrimaryAsset { get; internal set; }

    /// <summary>
    /// Null when there is no primary asset, which makes every culture count as a project culture
    /// and as the primary culture.
    /// </summary>
    private IAssets? Assets => PrimaryAsset?.Assets;

    public Guid GetGuidForLanguage(ILanguage language)
    {
        return GetGuidForCulture(language.Name);
    }

    public void SetGuidForLanguage(ILanguage language, Guid variantAssetGuid)
    {
        SetGuidForCulture(language.Name, variantAssetGuid);
    }

    private Guid GetGuidForCulture(string cultureName)
    {
        if (assetGuids.TryGetValue(cultureName, out var assetGuid))
        {
            return assetGuid;
        }

        // With no entry the primary GUID is returned, so PrimaryAsset must be set in that case.
        return PrimaryAsset!.Guid;
    }

    private void SetGuidForCulture(string cultureName, Guid variantAssetGuid)
    {
        // Consumers are removed before the map changes because the dispatch resolves the culture's
        // current variant; reversing the order would report the new asset instead of the old one.
        RemoveConsumersForCulture(cultureName);
        // Empty or the primary's own GUID means "no variant", so the entry is dropped rather than
        // stored.
        if (variantAssetGuid == Guid.Empty || variantAssetGuid == PrimaryAsset?.Guid)
        {
            RemoveCulture(cultureName);
        }
        else
        {
            assetGuids[cultureName] = variantAssetGuid;
            // Nulling the cache entry makes the next lookup resolve the new GUID through
            // FindAsset.
            assets[cultureName] = null;
        }

        AddConsumersForCulture(cultureName);
    }

    private void RemoveCulture(string cultureName)
    {
        assets.TryRemove(cultureName, out _);
        assetGuids.TryRemove(cultureName, out _);
    }

    public IAsset? GetAssetForLanguage(ILanguage? language)
    {
        // A null language is treated as primary and yields PrimaryAsset.
        return GetAssetForCultureName(language?.Name) ?? PrimaryAsset;
    }

    public void SetAssetForLanguage(ILanguage language, IAsset? variantAsset)
    {
        RemoveConsumersForCulture(language.Name);
        if (variantAsset is null || ReferenceEquals(variantAsset, PrimaryAsset))
        {
            RemoveCulture(language.Name);
        }
        else
        {
            assets[language.Name] = variantAsset;
            assetGuids[language.Name] = variantAsset.Guid;
        }

        AddConsumersForCulture(language.Name);
    }

    private bool IsProjectCulture(string cultureName)
    {
        var languages = Assets?.Project?.Languages;
        // Without a project language list every culture is accepted, so messages are still sent
        // and entries still serialized.
        return languages is null || languages.GetLanguage(cultureName) is not null;
    }

    private bool IsPrimaryCulture(string? cultureName)
    {
        var languages = Assets?.Project?.Languages;
        return string.IsNullOrEmpty(cultureName)
            || languages is null
            || languages.PrimaryLanguage.Name.EqualsIgnoreCase(cultureName);
    }

    private IAsset? GetAssetForCultureName(string? cultureName)
    {
        if (IsPrimaryCulture(cultureName))
        {
            return PrimaryAsset;
        }

        // A cached null is treated as a miss, so an unresolvable GUID is looked up again on every
        // call.
        assets.TryGetValue(cultureName!, out var asset);
        if (asset is null)
        {
            // For a culture with no map entry this resolves the primary GUID and caches the
            // primary asset under that culture name.
            asset = Assets?.FindAsset(GetGuidForCulture(cultureName!));
            assets[cultureName!] = asset;
        }

        return asset;
    }

    public void Add(AssetVariants? otherVariants)
    {
        if (otherVariants is null || otherVariants.assetGuids.Count == 0)
        {
            return;
        }

        // Existing entries win: only cultures missing here are copied, and each copy goes through
        // SetGuidForCulture so consumer messages are sent.
        foreach (var variant in otherVariants.assetGuids.Where(v => !assetGuids.ContainsKey(v.Key)))
        {
            SetGuidForCulture(variant.Key, variant.Value);
        }
    }

    public void UpdateAsset(Guid oldAssetGuid, IAsset? newAsset)
    {
        // A null replacement becomes Guid.Empty, which makes SetGuidForCulture remove each
        // matching culture.
        var newAssetGuid = newAsset?.Guid ?? Guid.Empty;
        foreach (var assetGuid in assetGuids)
        {
            if (assetGuid.Value == oldAssetGuid)
            {
                SetGuidForCulture(assetGuid.Key, newAssetGuid);
                // Seeds the cache with the given instance so later lookups return it without
                // FindAsset.
                assets[assetGuid.Key] = newAsset;
            }
        }
    }

    public IEnumerable<Guid> GetAssetGuids()
    {
        return assetGuids.Values;
    }

    public IEnumerable<Guid> GetAssetGuidsForProjectLanguages()
    {
        return assetGuids
            .Where(assetGuid => IsProjectCulture(assetGuid.Key))
            .Select(assetGuid => assetGuid.Value);
    }

    internal void RemoveLanguagesNotIn(ILanguages languages)
    {
        // ToList snapshots the keys before removal; no consumer messages are sent here.
        foreach (var cultureName in assetGuids.Keys.Where(cultureName => languages.GetLanguage(cultureName) is null).ToList())
        {
            RemoveCulture(cultureName);
        }
    }

    public IReadOnlyDictionary<string, Guid> AssetGuids => assetGuids;

    public bool HasVariants
    {
        get
        {
            if (Assets is null)
            {
                return false;
            }

            // True only if at least one stored GUID still resolves to an asset, so entries
            // pointing at deleted assets do not count.
            return assetGuids.Any(assetGuid => Assets!.FindAsset(assetGuid.Value) is not null);
        }
    }

    public bool HasVariantForLanguage(ILanguage? language)
    {
        // Exact key match under the dictionary's default comparer, unlike the case-insensitive
        // name checks used elsewhere.
        return language is not null && assetGuids.ContainsKey(language.Name);
    }

    /// <summary>
    /// Source of truth for variants; serialization reads and writes only this map.
    /// </summary>
    private readonly ConcurrentDictionary<string, Guid> assetGuids = [];
    /// <summary>
    /// Cache of resolved assets keyed like assetGuids; it may hold nulls and entries for cultures
    /// without a variant.
    /// </summary>
    private readonly ConcurrentDictionary<string, IAsset?> assets = [];

    public AssetVariants()
    {
    }
    public AssetVariants(IAsset? primaryAsset)
    {
        PrimaryAsset = primaryAsset;
    }
    public AssetVariants(AssetVariants other, CopyOptions copyOptions)
    {
        // Only the GUID map is cloned; PrimaryAsset and the asset cache start empty.
        assetGuids = ObjectCloner.CloneMember(other.assetGuids, copyOptions);
    }
    public AssetVariants(IAsset? primaryAsset, XElement element)
        : this(primaryAsset)
    {
        // Duplicate lang values make ToDictionary throw, and a missing attribute makes the cast or
        // key insertion throw. Entries are stored directly, without consumer messages.
        var variants = element.Elements(SerializationConstants.VariantAsset).ToDictionary(item => (string)item.Attribute(SerializationConstants.VariantLang)!, item => (Guid)item.Attribute(SerializationConstants.VariantGuid)!);
        foreach (var variant in variants)
        {
            assetGuids[variant.Key] = variant.Value;
        }
    }

    internal void NotifyLanguageRemoved(ILanguage language)
    {
        // Sends the message without the project-culture check, since the language is being removed
        // from or added to the project.
        DispatchConsumersRemoved(language.Name);
    }

    internal void NotifyLanguageAdded(ILanguage language)
    {
        DispatchConsumersAdded(language.Name);
    }

    private void RemoveConsumersForCulture(string cultureName)
    {
        if (IsProjectCulture(cultureName))
        {
            DispatchConsumersRemoved(cultureName);
        }
    }

    private void AddConsumersForCulture(string cultureName)
    {
        if (IsProjectCulture(cultureName))
        {
            DispatchConsumersAdded(cultureName);
        }
    }

    private bool IsSharedWithAnotherProjectCulture(string cultureName, Guid variantAssetGuid)
    {
        // A variant GUID used by another project culture stays in use, so its consumers must not
        // be reported removed.
        return assetGuids.Any(assetGuid =>
            assetGuid.Value == variantAssetGuid
            && !assetGuid.Key.EqualsIgnoreCase(cultureName)
            && IsProjectCulture(assetGuid.Key));
    }

    private bool IsClosedCaptionsSharedWithAnotherProjectCulture(string cultureName, Guid closedCaptionsAssetGuid)
    {
        // Captions of the primary media asset stay in use regardless of any variant.
        if (PrimaryAsset is IMediaAsset primaryMediaAsset
            && primaryMediaAsset.ClosedCaptionsAssetGuid == closedCaptionsAssetGuid)
        {
            return true;
        }

        return assetGuids.Keys.Any(otherCultureName =>
            !otherCultureName.EqualsIgnoreCase(cultureName)
            && IsProjectCulture(otherCultureName)
            && GetAssetForCultureName(otherCultureName) is IMediaAsset mediaAsset
            && mediaAsset.ClosedCaptionsAssetGuid == closedCaptionsAssetGuid);
    }

    private void DispatchConsumersRemoved(string cultureName)
    {
        var asset = GetAssetForCultureName(cultureName);
        // Nothing is sent when the culture resolves to the primary asset, because the primary
        // asset's consumers do not change.
        if (asset is not null
            && !ReferenceEquals(asset, PrimaryAsset)
            && !IsSharedWithAnotherProjectCulture(cultureName, asset.Guid))
        {
            // The variant is reported as used by the primary asset's consumers, snapshotted so
            // later changes to that collection do not affect the message.
            var originalConsumers = PrimaryAsset!.Consumers.ToArray();
            Messages.Dispatch(new AssetMessages.ConsumerRemoved(asset.Guid, originalConsumers) { VariantLanguageName = cultureName });

            if (asset is IMediaAsset mediaAsset)
            {
                var closedCaptions = mediaAsset.GetClosedCaptionsForAsset();
                if (closedCaptions is not null
                    && !IsClosedCaptionsSharedWithAnotherProjectCulture(cultureName, closedCaptions.Guid))
                {
                    Messages.Dispatch(new AssetMessages.ConsumerRemoved(closedCaptions.Guid, originalConsumers) { VariantLanguageName = cultureName });
                }
            }
        }
    }

    private void DispatchConsumersAdded(string cultureName)
    {
        var asset = GetAssetForCultureName(cultureName);
        // Unlike removal there is no sharing check, so a variant shared by two cultures is
        // reported added once per culture.
        if (asset is not null && !ReferenceEquals(asset, PrimaryAsset))
        {
            var originalConsumers = PrimaryAsset!.Consumers.ToArray();
            Messages.Dispatch(new AssetMessages.ConsumerAdded(asset.Guid, originalConsumers) { VariantLanguageName = cultureName });
            if (asset is IMediaAsset mediaAsset)
            {
                var closedCaptions = mediaAsset.GetClosedCaptionsForAsset();
                if (closedCaptions is not null)
                {
                    Messages.Dispatch(new AssetMessages.ConsumerAdded(closedCaptions.Guid, originalConsumers) { VariantLanguageName = cultureName });
                }
            }
        }
    }

    public XElement? CreateXElement(IXWriter writer, XName? name = null)
    {
        // Blank cultures, empty GUIDs and cultures outside the project are left out of the XML.
        var variants = assetGuids
            .Where(assetGuid => !string.IsNullOrWhiteSpace(assetGuid.Key) && assetGuid.Value != Guid.Empty && IsProjectCulture(assetGuid.Key))
            .ToList();

        if (variants.Any())
        {
            foreach (var variant in variants)
            {
                var variantAsset = Assets?.FindAsset(variant.Value);
                if (variantAsset is not null)
                {
                    // Each resolvable variant and its closed captions are written as parts and
                    // recorded as media references so they travel with the document.
                    variantAsset.WritePart(writer);
                    writer.AddMediaReference(variantAsset.Guid);

                    if (variantAsset is IMediaAsset mediaVariant && mediaVariant.ClosedCaptionsAssetGuid != Guid.Empty)
                    {
                        mediaVariant.ClosedCaptionsAsset?.WritePart(writer);
                        writer.AddMediaReference(mediaVariant.ClosedCaptionsAssetGuid);
                    }
                }
            }

            // The feature reference and the element are written whenever a filtered entry exists,
            // even if none of its assets resolved.
            writer.AddFeatureReference("MultiLanguageMediaSupport");
            return variants.CreateXElement(name, item => new XElement(SerializationConstants.VariantAsset, new XAttribute(SerializationConstants.VariantLang, item.Key), new XAttribute(SerializationConstants.VariantGuid, item.Value)));
        }

        // Null lets the caller omit the element when there are no variants.
        return null;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context, string? name = null)
    {
        // Unlike the XML path, this keeps cultures outside the project.
        var variants = assetGuids
            .Where(assetGuid => !string.IsNullOrWhiteSpace(assetGuid.Key) && assetGuid.Value != Guid.Empty)
            .ToArray();

        info.AddValue(name ?? SerializationConstants.Variants, variants);
    }

    public bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context, string? name = null)
    {
        if (entry.TryGetValue(name ?? SerializationConstants.Variants, out KeyValuePair<string, Guid>[] variants))
        {
            // The whole map is replaced and the cache cleared, without consumer messages; when the
            // entry is absent the state is left untouched and false is returned.
            assetGuids.Clear();
            foreach (var variant in variants)
            {
                assetGuids[variant.Key] = variant.Value;
            }

            assets.Clear();
            return true;
        }

        return false;
    }

    /// <summary>
    /// These names appear in saved XML and serialization entries, so changing them prevents
    /// existing data from being read back.
    /// </summary>
    private static class SerializationConstants
    {
        internal const string VariantAsset = "asset";
        internal const string VariantLang = "lang";
        internal const string VariantGuid = "g";
        internal const string Variants = "variants";
    }
}
