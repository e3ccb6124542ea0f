using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Zaldaren.Design;
using Zaldaren.Design.Ai.AltText;

namespace ElbeLia.Ai.AltText;

/// <summary>
/// The AI alt text suggestions of shapes and assets. A suggestion is kept with its shape or asset
/// (its alt-text generation data, saved with the project), so Load brings back a saved one; a plain
/// removal only hides it for this session, a permanent one clears the saved data too.
/// </summary>
public sealed class AiAltTextSuggestions : IAiAltTextSuggestions
{
    private readonly object gate = new object();
    private readonly ConditionalWeakTable<IShape, string> shapeSuggestions = new ConditionalWeakTable<IShape, string>();
    private readonly ConditionalWeakTable<IAsset, string> assetSuggestions = new ConditionalWeakTable<IAsset, string>();

    public event EventHandler<IShape>? NotifyShapeAltTextSuggestionChanged;

    public event EventHandler<IAsset>? NotifyAssetAltTextSuggestionChanged;

    public void AddOrUpdate(IShape shape, string aiAltTextSuggestion, bool applyToAsset = true)
    {
        if (shape == null || string.IsNullOrWhiteSpace(aiAltTextSuggestion))
        {
            return;
        }

        lock (gate)
        {
            shapeSuggestions.Remove(shape);
            shapeSuggestions.Add(shape, aiAltTextSuggestion);
        }

        shape.SetAiAltTextData(new AiAltTextGenerationData(aiAltTextSuggestion));
        NotifyShapeAltTextSuggestionChanged?.Invoke(this, shape);

        if (applyToAsset && shape.Asset != null)
        {
            TryAdd(shape.Asset, aiAltTextSuggestion);
        }
    }

    /// <summary>
    /// An asset keeps its first suggestion; applyToConsumers gives it to the shapes using the asset
    /// that have none.
    /// </summary>
    public void TryAdd(IAsset asset, string aiAltTextSuggestion, bool applyToConsumers = false)
    {
        if (asset == null || string.IsNullOrWhiteSpace(aiAltTextSuggestion))
        {
            return;
        }

        bool added;
        lock (gate)
        {
            added = !assetSuggestions.TryGetValue(asset, out _);
            if (added)
            {
                assetSuggestions.Add(asset, aiAltTextSuggestion);
            }
        }

        if (added)
        {
            (asset as IMutableAsset)?.SetAiAltTextData(new AiAltTextGenerationData(aiAltTextSuggestion));
            NotifyAssetAltTextSuggestionChanged?.Invoke(this, asset);
        }

        if (applyToConsumers)
        {
            foreach (var consumer in asset.Consumers)
            {
                if (consumer is IShape shape && string.IsNullOrWhiteSpace(Get(shape)))
                {
                    AddOrUpdate(shape, Get(asset), false);
                }
            }
        }
    }

    public string Get(IShape shape)
    {
        lock (gate)
        {
            return shape != null && shapeSuggestions.TryGetValue(shape, out var suggestion) ? suggestion : null!;
        }
    }

    public string Get(IAsset asset)
    {
        lock (gate)
        {
            return asset != null && assetSuggestions.TryGetValue(asset, out var suggestion) ? suggestion : null!;
        }
    }

    public bool TryRemove(IShape shape, bool notifySubscribers = true, bool permanentlyDelete = false)
    {
        bool removed;
        lock (gate)
        {
            removed = shape != null && shapeSuggestions.Remove(shape);
        }

        if (permanentlyDelete && !string.IsNullOrEmpty(shape?.AltTextGenerationData?.OriginalText))
        {
            shape!.SetAiAltTextData(new AiAltTextGenerationData((string)null!));
        }

        if (removed && notifySubscribers)
        {
            NotifyShapeAltTextSuggestionChanged?.Invoke(this, shape!);
        }

        return removed;
    }

    public bool TryRemove(IAsset asset, bool notifySubscribers = true, bool permanentlyDelete = false)
    {
        bool removed;
        lock (gate)
        {
            removed = asset != null && assetSuggestions.Remove(asset);
        }

        if (permanentlyDelete && asset?.AltTextGenerationData != null)
        {
            (asset as IMutableAsset)?.SetAiAltTextData(null!);
        }

        if (removed && notifySubscribers)
        {
            NotifyAssetAltTextSuggestionChanged?.Invoke(this, asset!);
        }

        return removed;
    }

    /// <summary>
    /// Brings back the suggestion saved with the shape, if it has one.
    /// </summary>
    public void Load(IShape shape)
    {
        var saved = shape?.AltTextGenerationData?.OriginalText;
        if (string.IsNullOrWhiteSpace(saved))
        {
            return;
        }

        lock (gate)
        {
            shapeSuggestions.Remove(shape!);
            shapeSuggestions.Add(shape!, saved!);
        }

        NotifyShapeAltTextSuggestionChanged?.Invoke(this, shape!);
    }

    /// <summary>
    /// Brings back the suggestion saved with the asset, if it has one.
    /// </summary>
    public void Load(IAsset asset)
    {
        var saved = asset?.AltTextGenerationData?.OriginalText;
        if (string.IsNullOrWhiteSpace(saved))
        {
            return;
        }

        lock (gate)
        {
            assetSuggestions.Remove(asset!);
            assetSuggestions.Add(asset!, saved!);
        }

        NotifyAssetAltTextSuggestionChanged?.Invoke(this, asset!);
    }
}
