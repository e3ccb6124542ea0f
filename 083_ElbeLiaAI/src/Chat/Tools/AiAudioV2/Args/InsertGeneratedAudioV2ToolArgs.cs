/*
 * Carries the arguments for placing audio from an earlier GenerateAiAudioV2Tool call, either as a
 * new shape or as a replacement on an existing target; whether TargetShapeId is set picks between
 * the two.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Args;

internal sealed class InsertGeneratedAudioV2ToolArgs
{
    /// <summary>
    /// JsonRequired only insists the property is present; an explicit JSON null still deserializes
    /// by default, so readers must handle a null IterationId.
    /// </summary>
    [Description(
        "IterationId previously returned from GenerateAiAudioV2Tool for the generation to insert or use " +
        "for replacement.")]
    [JsonRequired]
    public string? IterationId { get; set; }

    [Description(
        "When set, replaces audio on that shape, marker, or 360 marker (ShapeId from GetAudioShapesV2Tool). " +
        "Omit to insert a new audio shape on the slide or layer.")]
    public string? TargetShapeId { get; set; }

    [Description(
        "Optional root slide or slide layer id for a new insert. Omit to use the current slide or " +
        "active layer.")]
    public string? SlideId { get; set; }

    [Description(
        "Required when inserting a new audio shape on a slide or layer, and when replacing audio on an " +
        "existing audio shape. Short timeline name without a trailing number (e.g. \"Laura\", not \"Laura 1\" " +
        "or \"Laura - Enthusiastic, Quirky Attitude\"). For TTS use only the voice's short given name; for SFX use " +
        "a brief label from the prompt. When replacing, the shape is renamed only if the user has not renamed it. " +
        "Omit when targeting a slide marker or 360 marker — ShapeName does not apply there.")]
    public string? ShapeName { get; set; }
}
