/*
 * Keeps AI alt text suggestions for shapes and assets: add, read, remove and load them per shape
 * or per asset, with separate change events declared for shapes and assets.
 */
using System;

namespace Zaldaren.Design.Ai.AltText;

public interface IAiAltTextSuggestions
{
    event EventHandler<IShape> NotifyShapeAltTextSuggestionChanged;
    event EventHandler<IAsset> NotifyAssetAltTextSuggestionChanged;

    /// <summary>
    /// Defaults are fixed at call sites: shape writes default to applying to the asset, while asset
    /// adds default to not reaching consumers.
    /// </summary>
    void AddOrUpdate(IShape shape, string aiAltTextSuggestion, bool applyToAsset = true);
    void TryAdd(IAsset asset, string aiAltTextSuggestion, bool applyToConsumers = false);
    string Get(IShape shape);
    string Get(IAsset asset);
    bool TryRemove(IShape shape, bool notifySubscribers = true, bool permanentlyDelete = false);
    bool TryRemove(IAsset asset, bool notifySubscribers = true, bool permanentlyDelete = false);
    void Load(IShape shape);
    void Load(IAsset asset);
}
