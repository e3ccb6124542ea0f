/*
 * Points to a primary asset plus its per-language variants, and resolves which asset or Guid
 * applies for the project's display language, for a writer's language, or for a usage calculator's
 * language. Changing the primary Guid through its property dispatches ConsumerRemoved for the old
 * Guid and ConsumerAdded for the new one, but only while events are enabled and the data source
 * has a slide. The reference is saved as an XML attribute or as SerializationInfo entries, and the
 * variants go through the primary asset's Variants object.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

public sealed class CultureSpecificAssetReference : IAssetReference, ISerializable
{
    private readonly IAssetReferenceDataSource dataSource;
    /// <summary>
    /// Gate for consumer messages; AsWeakReference defaults it to false so no messages are sent.
    /// </summary>
    private readonly Func<bool> canRaiseEventsFunc;
    /// <summary>
    /// Cache of the data source's slide; while the source has no slide it is read again on every
    /// access.
    /// </summary>
    private ISlideBase? crl;
    private Guid primaryAssetGuid = Guid.Empty;
    private IAsset? primaryAsset;
    private readonly bool writeEmptyGuidAttribute;

    private ISlideBase? Slide => crl ?? (crl = dataSource.Slide);
    /// <summary>
    /// Falls back to the current project's assets when there is no slide, and is null when neither
    /// exists.
    /// </summary>
    private IAssets? Assets => Slide?.Assets ?? ProjectProvider.Current?.Assets;
    public Guid PrimaryAssetGuid
    {
        get => primaryAssetGuid;
        private set
        {
            if (primaryAssetGuid == value)
            {
                return;
            }
            // The old Guid's consumer is released before the new one is registered, and the cached
            // asset is cleared so the next PrimaryAsset read looks up the new Guid.
            DecrementUsageCountForConsumer(primaryAssetGuid);
            primaryAssetGuid = value;
            primaryAsset = null;
            IncrementUsageCountForConsumer(primaryAssetGuid);
        }
    }
    public IAsset? PrimaryAsset
    {
        // Looked up lazily and cached; a failed lookup caches nothing, so the lookup repeats on
        // the next read.
        get => primaryAsset ?? (primaryAsset = Assets?.FindAsset(primaryAssetGuid));
        set
        {
            PrimaryAssetGuid = value?.Guid ?? Guid.Empty;
            // Assigned after PrimaryAssetGuid because that setter clears the cache.
            primaryAsset = value;
        }
    }
    private bool HasPrimaryAsset => PrimaryAsset is not null;
    public Guid AssetGuid
    {
        get
        {
            // Uses the display language's variant only when a project exists, a non-primary
            // language is displayed and a primary asset resolves; otherwise returns the primary
            // Guid.
            var languages = Assets?.Project?.Languages;

            // If no project, no slide (project) just assume the Guid of the primary asset.
            if (languages is null || languages.IsDisplayingPrimaryLanguage() || !HasPrimaryAsset)
            {
                return PrimaryAssetGuid;
            }
            return PrimaryAsset!.Variants.GetGuidForLanguage(languages.DisplayLanguage);
        }
        set
        {
            // Compares against the resolved Guid for the display language, so the early exit
            // applies to whichever Guid is currently shown.
            if (AssetGuid == value)
            {
                return;
            }

            // only update if values are different.
            var languages = Assets?.Project?.Languages;

            // If no project, no slide (project) just assume the Guid to be the primary asset.
            if (languages is null || languages.IsDisplayingPrimaryLanguage() || !HasPrimaryAsset)
            {
                PrimaryAssetGuid = value;
                return;
            }
            // Writes the variant for the display language and leaves the primary Guid untouched.
            PrimaryAsset?.Variants?.SetGuidForLanguage(languages.DisplayLanguage, value);
        }
    }

    public IAsset? Asset
    {
        get => GetAssetForLanguage(Assets?.Project?.Languages.DisplayLanguage);
        set
        {
            if (Asset == value)
            {
                return;
            }
            var languages = Assets?.Project?.Languages;

            // If no project, no slide (project) just assume the Guid to be the primary asset.
            if (languages is null || languages.IsDisplayingPrimaryLanguage() || !HasPrimaryAsset)
            {
                PrimaryAsset = value;
                return;
            }
            PrimaryAsset?.Variants?.SetAssetForLanguage(languages.DisplayLanguage, value);
        }
    }

    public void AddAssetReference(Zaldaren.Model.IAssetUsageCalculator calculator, Action<Zaldaren.Model.IAssetUsageCalculator, Guid> addAction)
    {
        // A calculator bound to a language counts only that language's asset; otherwise the
        // primary asset and all project-language variants are counted.
        foreach (var guid in calculator.Language is not null ? GetAssetGuidsForLanguage(calculator.Language) : GetAssetGuids())
        {
            addAction(calculator, guid);
        }
    }

    public IAsset? GetAssetForLanguage(ILanguage? language)
    {
        if (!HasPrimaryAsset)
        {
            // Reached only when PrimaryAsset is null, so this returns null.
            return PrimaryAsset;
        }
        return PrimaryAsset!.Variants.GetAssetForLanguage(language);
    }

    public bool HasAssetForLanguage(ILanguage? language)
    {
        if (!HasPrimaryAsset)
        {
            return false;
        }
        // A null language, the primary language, or no project at all counts as primary, and then
        // a resolvable primary asset is enough.
        if (language is not null && !(Assets?.Project?.Languages?.IsPrimary(language) ?? true))
        {
            return PrimaryAsset!.Variants.HasVariantForLanguage(language);
        }
        return true;
    }

    public bool ContainsAssetGuid(Guid assetGuid)
    {
        // Checks the stored Guid first, so a match needs no asset lookup.
        if (primaryAssetGuid == assetGuid)
        {
            return true;
        }
        return PrimaryAsset?.Variants?.GetAssetGuids()?.Contains(assetGuid) == true;
    }

    public void UpdateAsset(Guid oldAssetGuid, IAsset? newAsset)
    {
        if (primaryAssetGuid == oldAssetGuid)
        {
            // Sets the fields directly instead of through the properties, so replacing an asset
            // sends no consumer messages.
            primaryAsset = newAsset;
            primaryAssetGuid = primaryAsset?.Guid ?? Guid.Empty;
        }
        // Runs against the primary asset as updated above, so variants referring to oldAssetGuid
        // are redirected as well.
        PrimaryAsset?.Variants?.UpdateAsset(oldAssetGuid, newAsset);
    }

    public void ReplacePrimaryAsset(IAsset? newPrimaryAsset)
    {
        if (newPrimaryAsset is null)
        {
            PrimaryAsset = null;
            return;
        }
        if (!HasPrimaryAsset)
        {
            PrimaryAsset = newPrimaryAsset;
            return;
        }
        // Copies the current primary's variants onto the new asset before switching, so
        // per-language choices survive the replacement.
        newPrimaryAsset.Variants.Add(PrimaryAsset!.Variants);
        PrimaryAsset = newPrimaryAsset;
    }

    /// <summary>
    /// Reads dataSource.Slide directly rather than the cache.
    /// </summary>
    private bool CanRaiseEvents => canRaiseEventsFunc.Invoke() && dataSource.Slide is not null;

    /// <param name="writeEmptyGuidAttribute">Ensures the attribute is always written out for this ref, even for an empty Guid.</param>
    public CultureSpecificAssetReference(IAssetReferenceDataSource dataSource, Func<bool>? canRaiseEventsFunc = null, bool writeEmptyGuidAttribute = false)
    {
        this.dataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
        this.canRaiseEventsFunc = canRaiseEventsFunc ?? (() => true);
        this.writeEmptyGuidAttribute = writeEmptyGuidAttribute;
    }

    /// <summary>
    ///     Creates a weak reference, in that when the UseCount changes, no events are raised
    /// </summary>
    public static CultureSpecificAssetReference AsWeakReference(IAssetReferenceDataSource dataSource, Func<bool>? canRaiseEventsFunc = null, bool writeEmptyGuidAttribute = false)
        => new(dataSource, canRaiseEventsFunc ?? (() => false), writeEmptyGuidAttribute);

    /// <summary>
    ///     Informs the Asset that no substitube for the <see cref="AssetGuid" /> has been found during recalculation of the
    ///     usage
    /// </summary>
    public void IncrementUsageCountForConsumer()
    {
        // Uses the Guid resolved for the display language, not necessarily the primary Guid.
        IncrementUsageCountForConsumer(AssetGuid);
    }

    public void IncrementUsageCountForConsumer(Guid newAssetGuid)
    {
        // Guid.Empty means no asset, so nothing is dispatched for it.
        if (!CanRaiseEvents || newAssetGuid == Guid.Empty)
        {
            return;
        }

        // raise these AFTER the archive updates AND the project has finished loading...
        Messages.Dispatch(new AssetMessages.ConsumerAdded(newAssetGuid, dataSource));
    }

    private void DecrementUsageCountForConsumer(Guid oldAssetGuid)
    {
        if (!CanRaiseEvents || oldAssetGuid == Guid.Empty)
        {
            return;
        }
        Messages.Dispatch(new AssetMessages.ConsumerRemoved(oldAssetGuid, dataSource));
    }

    public void WriteToXElement(IXWriter writer, XElement element, XName name)
    {
        var assetGuid = primaryAssetGuid;
        var asset = PrimaryAsset;
        // When the writer targets a language that has a variant asset, that variant's Guid is
        // written in place of the primary Guid.
        if (writer.Language is not null)
        {
            var variantAsset = PrimaryAsset?.Variants?.GetAssetForLanguage(writer.Language);
            if (variantAsset is not null)
            {
                assetGuid = variantAsset.Guid;
                asset = variantAsset;
            }
        }
        if (assetGuid != Guid.Empty)
        {
            // Write this
            element.Add(new XAttribute(name, assetGuid));

            // Add media reference during write
            writer.AddMediaReference(assetGuid);
            // Media assets with closed captions also write the captions part and register its
            // Guid, so the captions are kept with the media.
            if (asset is IMediaAsset mediaAsset && mediaAsset.ClosedCaptionsAssetGuid != Guid.Empty)
            {
                mediaAsset.ClosedCaptionsAsset?.WritePart(writer);

                // Can just add a media reference...
                writer.AddMediaReference(mediaAsset.ClosedCaptionsAssetGuid);
            }
        }
        else if (writeEmptyGuidAttribute)
        {
            element.Add(new XAttribute(name, assetGuid));
        }
    }

    public void ReadFromXElement(XElement element, XName name)
    {
        // Assigns the field directly, so reading sends no consumer messages; a missing attribute
        // gives Guid.Empty.
        primaryAssetGuid = element.HasAttribute(name) ? (Guid)element.Attribute(name)! : Guid.Empty;
    }

    /// <summary>
    /// Lazily yields the primary asset, then each project-language variant that the asset
    /// collection can resolve; variant Guids that do not resolve are skipped.
    /// </summary>
    public IEnumerable<IAsset> GetAssets()
    {
        if (PrimaryAsset is not null)
        {
            yield return PrimaryAsset;
            foreach (var assetGuid in PrimaryAsset.Variants.GetAssetGuidsForProjectLanguages())
            {
                var asset = Assets?.FindAsset(assetGuid);
                if (asset is not null)
                {
                    yield return asset;
                }
            }
        }
    }

    public IEnumerable<Guid> GetAssetGuids()
    {
        // Flattens each asset's own GetAssetGuids, so Guids an asset reports for itself are
        // included too.
        return GetAssets().SelectMany(asset => asset.GetAssetGuids());
    }

    public IEnumerable<Guid> GetAssetGuidsForLanguage(ILanguage language)
    {
        // Empty when there is no primary asset or the language has no variant asset.
        return PrimaryAsset?.Variants?.GetAssetForLanguage(language)?.GetAssetGuids()
               ?? Array.Empty<Guid>();
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // "assetguid" is the default entry name, matched by the single-entry SetObjectData
        // overload.
        GetObjectData(info, context, "assetguid");
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context, string primaryName, string? variantsName = null)
    {
        info.AddValue(primaryName, PrimaryAssetGuid);
        // Variants are written only when the primary asset resolves.
        PrimaryAsset?.Variants.GetObjectData(info, context, variantsName);
    }

    public bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        return SetObjectData(entry, c, context, "assetguid");
    }

    /// <summary>
    /// Handles one entry at a time and returns whether it was consumed. A primary Guid entry goes
    /// through PrimaryAssetGuid, so consumer messages are dispatched. Any other entry is offered to
    /// the current primary asset's variants, and the result is false when there is no primary
    /// asset.
    /// </summary>
    public bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context, string primaryName, string? variantsName = null)
    {
        var assetGuid = Guid.Empty;
        if (Serialization.GetGuid(entry, c, primaryName ?? "assetguid", ref assetGuid))
        {
            PrimaryAssetGuid = assetGuid;
            return true;
        }
        return PrimaryAsset?.Variants.SetObjectData(entry, c, context, variantsName) ?? false;
    }
}
