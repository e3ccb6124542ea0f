/*
 * Collects the arguments for one audio generation request covering both text-to-speech and sound
 * effects, with AudioType selecting which group of fields matters. Only AudioType is required by
 * the deserializer. Every other field is nullable, so an omitted value arrives as null, and this
 * class fills in none of the defaults that the descriptions name. The Range and MaxLength
 * attributes declare limits without checking them here.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudio.Args;

internal sealed class GenerateAiAudioToolArgs
{
    [JsonRequired]
    [Description("The type of audio to generate: Tts for text-to-speech voiceover, Sfx for AI sound effects.")]
    public AiAudioGenerationType AudioType { get; set; }

    /// <summary>
    /// Text and VoiceId are checked only by whatever consumes these args; the deserializer accepts
    /// a Tts request without them.
    /// </summary>
    [Description("The script to convert to speech. Required when AudioType is Tts. For expressive delivery on a model whose SupportsAudioTags is true in GetTtsModelsTool, square-bracket audio tags are allowed; call GetTtsAudioTagsTool before writing tags.")]
    public string? Text { get; set; }

    [Description("The My Voice id from GetVoicesTool. Required when AudioType is Tts.")]
    public string? VoiceId { get; set; }

    [Description("TTS model id from GetTtsModelsTool. Defaults to the model whose IsDefault is true when omitted.")]
    public string? ModelId { get; set; }

    [Description("Whether to generate closed captions. Defaults to true when omitted.")]
    public bool? GenerateClosedCaptions { get; set; }

    [Description("TTS stability setting (0–1). Defaults to 0.5 when omitted.")]
    [Range(0d, 1d)]
    public double? Stability { get; set; }

    /// <summary>
    /// Speed, SimilarityBoost, Style and SpeakerBoost depend on flags of the chosen model, the same
    /// flags TtsModelInfo exposes.
    /// </summary>
    [Description("TTS speed setting (0.7–1.2). Defaults to 1 when omitted. Only valid when the model's SupportsSpeed is true.")]
    [Range(0.7, 1.2)]
    public double? Speed { get; set; }

    [Description("TTS similarity boost setting (0–1). Defaults to 1 when omitted. Only valid when the model's SupportsSimilarityBoost is true.")]
    [Range(0d, 1d)]
    public double? SimilarityBoost { get; set; }

    [Description("TTS style setting (0–1). Defaults to 0 when omitted. Only valid when the model's SupportsStyle is true.")]
    [Range(0d, 1d)]
    public double? Style { get; set; }

    [Description("Whether TTS speaker boost is enabled. Defaults to true when omitted. Only valid when the model's SupportsSpeakerBoost is true.")]
    public bool? SpeakerBoost { get; set; }

    [Description("A description of the sound effect to generate. Required when AudioType is Sfx.")]
    [MaxLength(450)]
    public string? Prompt { get; set; }

    [Description("When AudioType is Sfx, if true the duration is determined automatically from the prompt. Defaults to true when omitted.")]
    public bool? AutoDuration { get; set; }

    /// <summary>
    /// Duration matters only when AutoDuration is false; for example, AutoDuration false with
    /// Duration 5 asks for five seconds.
    /// </summary>
    [Description("When AudioType is Sfx and AutoDuration is false, the desired duration in seconds (0.5–22). Defaults to 2 when omitted.")]
    [Range(0.5, 22)]
    public double? Duration { get; set; }

    [Description("SFX prompt influence (0–1). Defaults to 0.3 when omitted.")]
    [Range(0d, 1d)]
    public double? PromptInfluence { get; set; }
}
