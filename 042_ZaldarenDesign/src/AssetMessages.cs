/*
 * Message types for asset events, nested in one static class. Each carries the affected assets or
 * consumers as read-only properties set from primary-constructor arguments. Consumer added and
 * removed share a base that holds the asset's Guid, the consumers and an optional variant language
 * name.
 */
using Zaldaren.Model;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

public static class AssetMessages
{
    public abstract class ConsumerChange(Guid assetGuid, params IAssetConsumer[] consumers)
    {
        public Guid AssetGuid { get; } = assetGuid;
        /// <summary>
        /// Because of params, senders can pass consumers one by one; a sender that passes none gets
        /// an empty array, not null.
        /// </summary>
        public IAssetConsumer[] Consumers { get; } = consumers;

        /// <summary>
        /// Only init-settable, so it can be assigned only in an object initializer at creation, and
        /// it stays null when omitted.
        /// </summary>
        public string VariantLanguageName { get; init; }
    }

    public sealed class ConsumerAdded(Guid assetGuid, params IAssetConsumer[] consumers)
        : ConsumerChange(assetGuid, consumers);

    public sealed class ConsumerRemoved(Guid assetGuid, params IAssetConsumer[] consumers)
        : ConsumerChange(assetGuid, consumers);

    public sealed class DisplayNameChanged(params IAsset[] assets)
    {
        public IAsset[] Assets { get; } = assets;
    }

    public sealed class AltTextChanged(IAsset asset)
    {
        public IAsset Asset { get; } = asset;
    }

    public sealed class IsHiddenIfNotUsedChanged(IAsset asset)
    {
        public IAsset Asset { get; } = asset;
    }

    public sealed class ClosedCaptionsChanged(IAsset asset)
    {
        public IAsset Asset { get; } = asset;
    }

    public sealed class AssetsRequiringAltTextAdded(List<IAsset> assets, string source, bool applyToConsumers = true)
    {
        public List<IAsset> Assets { get; } = assets;
        public string Source { get; } = source;
        public bool ApplyToConsumers { get; } = applyToConsumers;
    }

    public enum NewCaptionableAssetsImportedSource
    {
        Other,
        ContentLibrary,
        ExternalSlides
    }

    /// <summary>
    /// Both trailing arguments are optional: skipPrompt defaults to false and source to Other.
    /// </summary>
    public sealed class NewCaptionableAssetsImported(IMediaAsset[] assets, bool skipPrompt = false, NewCaptionableAssetsImportedSource source = NewCaptionableAssetsImportedSource.Other)
    {
        public IMediaAsset[] Assets { get; } = assets;
        public bool SkipPrompt { get; } = skipPrompt;
        public NewCaptionableAssetsImportedSource Source { get; } = source;
    }
}
