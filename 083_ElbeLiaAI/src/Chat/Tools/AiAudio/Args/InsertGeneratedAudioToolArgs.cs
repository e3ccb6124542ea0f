/*
 * Arguments for placing previously generated audio: IterationId is required, and TargetShapeId
 * decides between replacing audio on an existing target and inserting a new shape.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal sealed class InsertGeneratedAudioToolArgs
{
    [JsonRequired]
    [Description("IterationId previously returned from GenerateAiAudioTool for the generation to insert or use for replacement.")]
    public string IterationId { get; set; }

    /// <summary>
    /// SlideId matters only for a new insert; with TargetShapeId set, the target already fixes the
    /// location.
    /// </summary>
    [Description("When set, replaces audio on that shape, marker, or 360 marker (ShapeId from GetAudioShapesTool). Omit to insert a new audio shape on the slide or layer.")]
    public string? TargetShapeId { get; set; }

    [Description("Optional root slide or slide layer id for a new insert. Omit to use the current slide or active layer.")]
    public string? SlideId { get; set; }

    /// <summary>
    /// ShapeName is optional at deserialization even though the description requires it for inserts
    /// and shape replacements, so any such check is left to the code that reads these args.
    /// </summary>
    [Description("Required when inserting a new audio shape on a slide or layer, and when replacing audio on an existing audio shape. Short timeline name without a trailing number (e.g. \"Laura\", not \"Laura 1\" or \"Laura - Enthusiastic, Quirky Attitude\"). For TTS use only the voice's short given name; for SFX use a brief label from the prompt. When replacing, the shape is renamed only if the user has not renamed it. Omit when targeting a slide marker or 360 marker — ShapeName does not apply there.")]
    public string? ShapeName { get; set; }
}
