/*
 * Argument shape for one slide-layer management tool whose Operation field picks among list, add,
 * update, select, delete, duplicate and reorder. Which other fields matter depends on that
 * operation. Only SlideId and Operation are JsonRequired, so the rules about which fields go
 * together live in the description texts, not in attributes.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers.Args;

using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Enums;
using JetBrains.Annotations;
using System.ComponentModel;
using System.Text.Json.Serialization;

internal sealed class ManageSlideLayersToolArgs
{
    /// <summary>
    /// Init-only setters fix the arguments once they are deserialized. The null! initializer only
    /// quiets nullability warnings, since JsonRequired rejects a payload that lacks this field.
    /// </summary>
    [JsonRequired]
    [Description(
        $"The root slide id (from slide or project context), not a slide layer id.")]
    public string SlideId { get; init; } = null!;

    /// <summary>
    /// As a non-nullable enum, a missing operation would otherwise silently take the enum's zero
    /// value. JsonRequired turns its absence into a deserialization error instead.
    /// </summary>
    [JsonRequired]
    [Description(
        $"CamelCase enum (JSON strings): list | add | update | select | delete | duplicate | reorder. list: layers and settings. add: optional newName, optional layerSettings. update: layerId plus newName and/or layerSettings. select: active editor layer (layerId = baseLayerId or sublayer id). duplicate: clone sublayer and shapes (layerId). delete: requires confirmDeleteNonEmptyLayer true once the user confirms in chat if the layer has objects. reorder: orderedLayerIds (full stack, never baseLayerId) or layerId + reorderStep.")]
    public ManageSlideLayersToolOperation Operation { get; init; }

    [Description(
        $"Slide layer id from GetSlideContext SlideLayers; required for edit, update, duplicate, delete, and select/switch (use baseLayerId for the base layer).")]
    public string? LayerId { get; init; }

    [Description(
        $"Layer display name. On add, optional; if omitted, a unique untitled name is assigned. On edit/update/rename, use with layerId; optional when layerSettings is provided.")]
    public string? NewName { get; init; }

    [Description(
        "Slide Layer Properties fields to apply (visibility, behavior, revisits, modal/prevent-clicking-other-layers via preventClickingOtherLayers, label/description shape ids). Use on add or with update/edit.")]
    [CanBeNull]
    public SlideLayerSettingsPatch LayerSettings { get; init; }

    /// <summary>
    /// A plain bool, so leaving it out reads as false. The description sets up a two-call flow: the
    /// first delete on a non-empty layer fails, and the retry sets this to true after the user
    /// agrees.
    /// </summary>
    [Description(
        "delete only: omit or false when the layer might still contain objects. If delete fails because the layer is not empty, summarize the objects for the user in chat, get explicit confirmation that they want the layer and everything on it deleted, then call delete again with this set to true.")]
    public bool ConfirmDeleteNonEmptyLayer { get; init; }

    /// <summary>
    /// One of two ways to reorder; the other is LayerId with ReorderStep. The full sublayer stack
    /// is expected bottom-first, so three sublayers A, B and C, with A nearest the base row, give
    /// [A, B, C].
    /// </summary>
    [Description(
        "reorder only: every sublayer UniqueKey in stack order from the overlay nearest the root/base slide row (ManageSlideLayers index 0 and stackPositionFromBottomAmongSublayers 1) through overlays farther from the base row—full list, same bottom-first order as list.layers, never include baseLayerId.")]
    [CanBeNull]
    public string[] OrderedLayerIds { get; init; }

    /// <summary>
    /// Nullable so that leaving it out can be told apart from every move value.
    /// </summary>
    [Description(
        $"reorder only when not using orderedLayerIds: camelCase {nameof(SlideLayerMoveOperation)}—up | down | top | bottom—with layerId.")]
    [CanBeNull]
    public SlideLayerMoveOperation? ReorderStep { get; init; }
}
