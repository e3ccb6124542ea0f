/*
 * Carries the arguments for one AI audio generation request, read from JSON, where AudioType
 * decides which group of the optional fields applies: script, voice and voice settings for Tts, or
 * prompt and duration settings for Sfx. Every field but AudioType is nullable, so null marks an
 * omitted argument, and this class applies none of the stated defaults itself.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Args;

internal sealed class GenerateAiAudioV2ToolArgs
{
    /// <summary>
    /// JsonRequired makes a missing AudioType fail deserialization instead of silently falling back
    /// to the enum's zero value.
    /// </summary>
    [Description("The type of audio to generate: Tts for text-to-speech voiceover, Sfx for AI sound effects.")]
    [JsonRequired]
    public AiAudioGenerationType AudioType { get; set; }

    [Description(
        "The script to convert to speech. Required when AudioType is Tts. For expressive " +
        "delivery on a model whose SupportsAudioTags is true in GetTtsModelsV2Tool, square-bracket audio tags " +
        "are allowed; call GetTtsAudioTagsV2Tool before writing tags.")]
    public string? Text { get; set; }

    [Description(
        "A voice Id from GetVoicesV2Tool, or a PublicVoiceId from SearchCommunityVoicesTool. Required when " +
        "AudioType is Tts.")]
    public string? VoiceId { get; set; }

    [Description(
        "TTS model id from GetTtsModelsV2Tool. Defaults to the model whose IsDefault is true when omitted.")]
    public string? ModelId { get; set; }

    /// <summary>
    /// Nullable so an omitted value, which the description treats as true, stays distinct from an
    /// explicit false.
    /// </summary>
    [Description("Whether to generate closed captions. Defaults to true when omitted.")]
    public bool? GenerateClosedCaptions { get; set; }

    /// <summary>
    /// Range declares inclusive bounds but checks nothing by itself; an out-of-range value reaches
    /// the reader unless something runs DataAnnotations validation on this object.
    /// </summary>
    [Description("TTS stability setting (0–1). Defaults to 0.5 when omitted.")]
    [Range(0d, 1d)]
    public double? Stability { get; set; }

    [Description(
        "TTS speed setting (0.7–1.2). Defaults to 1 when omitted. Only valid when the model's " +
        "SupportsSpeed is true.")]
    [Range(0.7, 1.2)]
    public double? Speed { get; set; }

    [Description(
        "TTS similarity boost setting (0–1). Defaults to 1 when omitted. Only valid when the " +
        "model's SupportsSimilarityBoost is true.")]
    [Range(0d, 1d)]
    public double? SimilarityBoost { get; set; }

    [Description(
        "TTS style setting (0–1). Defaults to 0 when omitted. Only valid when the model's " +
        "SupportsStyle is true.")]
    [Range(0d, 1d)]
    public double? Style { get; set; }

    [Description(
        "Whether TTS speaker boost is enabled. Defaults to true when omitted. Only valid when the " +
        "model's SupportsSpeakerBoost is true.")]
    public bool? SpeakerBoost { get; set; }

    /// <summary>
    /// MaxLength caps the prompt at 450 characters when validated; Text carries no such limit.
    /// </summary>
    [Description("A description of the sound effect to generate. Required when AudioType is Sfx.")]
    [MaxLength(450)]
    public string? Prompt { get; set; }

    [Description(
        "When AudioType is Sfx, if true the duration is determined automatically from the prompt. " +
        "Defaults to true when omitted.")]
    public bool? AutoDuration { get; set; }

    [Description(
        "When AudioType is Sfx and AutoDuration is false, the desired duration in seconds (0.5–22). " +
        "Defaults to 2 when omitted.")]
    [Range(0.5, 22)]
    public double? Duration { get; set; }

    [Description("SFX prompt influence (0–1). Defaults to 0.3 when omitted.")]
    [Range(0d, 1d)]
    public double? PromptInfluence { get; set; }
}
