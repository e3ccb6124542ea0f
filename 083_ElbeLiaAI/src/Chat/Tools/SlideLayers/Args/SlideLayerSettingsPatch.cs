/*
 * Partial update of a slide layer's properties, sent in ManageSlideLayersToolArgs.LayerSettings on
 * add or update. Every member is nullable, so a field the model omits stays null and can be told
 * apart from an explicit false or enum value. Each description pairs the user-facing property name
 * with an internal name in parentheses. Only the two shape id fields have explicit JSON names; the
 * rest rely on the serializer's naming.
 */
namespace ElbeLia.AI.Chat.Tools.SlideLayers.Args;

using Zaldaren.Enums;
using JetBrains.Annotations;
using System.ComponentModel;
using System.Text.Json.Serialization;

internal sealed class SlideLayerSettingsPatch
{
    [Description(
        "Maps to Hide other slide layers (StopOtherSubSlides).")]
    [CanBeNull]
    public bool? HideOtherSlideLayers { get; init; }

    [Description(
        "Maps to Hide objects on the base layer (HideAllDuringExtendedTime).")]
    [CanBeNull]
    public bool? HideObjectsOnBaseLayer { get; init; }

    [Description(
        "Maps to Hide slide layer when timeline finishes (HideAtTimeEnd).")]
    [CanBeNull]
    public bool? HideLayerWhenTimelineFinishes { get; init; }

    [Description(
        "Allow seeking (SeekMode). JSON camelCase enum: automatically | yes | no.")]
    [CanBeNull]
    public SeekMode? AllowSeeking { get; init; }

    /// <summary>
    /// Depends on LabelShapeId and DescriptionShapeId: per the description, a non-empty value in
    /// either upgrades the layer to a dialog.
    /// </summary>
    [Description(
        "Present as. JSON camelCase enum: layer | dialog. With non-empty labelShapeId/descriptionShapeId, omit or use dialog—the tool upgrades to dialog.")]
    [CanBeNull]
    public SlideLayerPresentAs? PresentAs { get; init; }

    /// <summary>
    /// For the two string fields, null means omitted, while the description gives an empty string
    /// the meaning of clearing the link, so the two cases must not be merged.
    /// </summary>
    [Description(
        "Slide Layer Properties **Label:** dropdown → LabeledBy. Use the same shape id as list output labelShapeId (layerPropertiesForChatDisplay row **Label:**). Empty string clears. Never put the Description shape id here.")]
    [CanBeNull]
    [JsonPropertyName("labelShapeId")]
    public string LabelShapeId { get; init; }

    [Description(
        "Slide Layer Properties **Description:** dropdown → DescribedBy. Use the same shape id as list output descriptionShapeId (layerPropertiesForChatDisplay row **Description:**). Empty string clears. Never put the Label shape id here.")]
    [CanBeNull]
    [JsonPropertyName("descriptionShapeId")]
    public string DescriptionShapeId { get; init; }

    /// <summary>
    /// Separate from HideOtherSlideLayers: that one hides the other layers, while this one only
    /// blocks clicks on them.
    /// </summary>
    [Description(
        "Slide Layer Properties 'Prevent the user from clicking on the other layers' (Modal). Boolean JSON true/false. Distinct from hideOtherSlideLayers.")]
    [CanBeNull]
    public bool? PreventClickingOtherLayers { get; init; }

    [Description(
        $"Pause timeline of base layer (PauseMainTimeline).")]
    [CanBeNull]
    public bool? PauseTimelineOfBaseLayer { get; init; }

    [Description(
        "When revisiting (ResetMode). JSON camelCase enum: automatically | yes | no. (Storyline semantics: Resume saved state→no; Reset to initial state→yes; Automatically decide→automatically.)")]
    [CanBeNull]
    public ResetMode? WhenRevisiting { get; init; }
}
