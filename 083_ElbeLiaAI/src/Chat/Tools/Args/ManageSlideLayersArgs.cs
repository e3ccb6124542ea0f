/*
 * Holds the arguments of a slide-layer management request: a required slide id and operation
 * string, plus an optional layer id, name and settings patch whose use depends on the operation.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class ManageSlideLayersArgs
{
    /// <summary>
    /// If this field is missing from the JSON, deserialization fails; in code, the required
    /// modifier makes object initializers set it.
    /// </summary>
    [JsonRequired]
    [property: Description("The root slide id (from slide or project context), not a slide layer id.")]
    public required string SlideId { get; init; }

    /// <summary>
    /// This is a plain string rather than an enum, so the accepted operation words appear only in
    /// the description and this type does not check them.
    /// </summary>
    [JsonRequired]
    [property: Description("list: return layers and all layer settings. add: new layer (optional newName, optional layerSettings). edit / rename / update: change name and/or layerSettings (needs layerId; provide newName and/or layerSettings). select / switch: set the active slide layer in the editor (layerId = baseLayerId for base, or a layer id). delete: remove layer (layerId).")]
    public required string Operation { get; init; }

    [property: Description("Slide layer id from GetSlideContext SlideLayers; required for edit, update, delete, and select/switch (use baseLayerId for the base layer).")]
    public string? LayerId { get; init; }

    [property: Description("Layer display name. On add, optional; if omitted, a unique untitled name is assigned. On edit/update/rename, use with layerId; optional when layerSettings is provided.")]
    public string? NewName { get; init; }

    [property: Description("Slide Layer Properties fields to apply (visibility, behavior, revisits, label/description shape ids). Use on add or with update/edit.")]
    public SlideLayerSettingsPatch? LayerSettings { get; init; }
}
