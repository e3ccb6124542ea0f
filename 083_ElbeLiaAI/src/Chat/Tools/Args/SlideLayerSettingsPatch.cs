/*
 * Lists the Slide Layer Properties a request may set, and each description names the editor option
 * and the setting behind it. All members are nullable and none is required, so a field left out of
 * the JSON arrives as null, distinct from false or an empty string.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class SlideLayerSettingsPatch
{
    [property: Description("Maps to Hide other slide layers (StopOtherSubSlides).")]
    public bool? HideOtherSlideLayers { get; init; }

    [property: Description("Maps to Hide objects on the base layer (HideAllDuringExtendedTime).")]
    public bool? HideObjectsOnBaseLayer { get; init; }

    [property: Description("Maps to Hide slide layer when timeline finishes (HideAtTimeEnd).")]
    public bool? HideLayerWhenTimelineFinishes { get; init; }

    /// <summary>
    /// AllowSeeking, PresentAs and WhenRevisiting are plain strings, so their allowed words appear
    /// only in the descriptions and are not checked here.
    /// </summary>
    [property: Description("Allow seeking (SeekMode): Automatically, Yes, or No.")]
    public string? AllowSeeking { get; init; }

    [property: Description("Present as: Layer or Dialog.")]
    public string? PresentAs { get; init; }

    /// <summary>
    /// Null and an empty string differ here, because the description gives the empty string as the
    /// way to clear the link.
    /// </summary>
    [property: Description("Shape id for accessibility Label (LabeledBy). Empty string clears. Only meaningful when PresentAs is Dialog.")]
    public string? LabelShapeId { get; init; }

    [property: Description("Shape id for Description (DescribedBy). Empty string clears.")]
    public string? DescriptionShapeId { get; init; }

    [property: Description("Prevent the user from clicking on the other layers (Modal).")]
    public bool? PreventClickingOtherLayers { get; init; }

    [property: Description("Pause timeline of base layer (PauseMainTimeline).")]
    public bool? PauseTimelineOfBaseLayer { get; init; }

    [property: Description("When revisiting (ResetMode): Automatically, Yes, or No.")]
    public string? WhenRevisiting { get; init; }
}
