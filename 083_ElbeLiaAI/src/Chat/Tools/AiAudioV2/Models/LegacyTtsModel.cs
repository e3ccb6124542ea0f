using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>
/// The synthesized voice on a shape rendered by the legacy TTS API.
/// </summary>
/// <remarks>
/// Read off <see cref="ITextToSpeechGenerationData"/> on the asset, with
/// <see cref="ITextToSpeechSoundShape"/> as the fallback.
/// </remarks>
internal sealed record LegacyTtsModel(
    string? Text,
    string? VoiceId,
    string? VoiceName,
    string? Gender,
    string? LanguageCode,
    string? LanguageName,
    string? Engine,
    bool GenerateCaptions)
{
    /// <summary>
    /// The agent-facing model for the legacy TTS synthesis on <paramref name="shape"/> or
    /// <paramref name="asset"/>, or <see langword="null"/> when neither carries one.
    /// </summary>
    public static LegacyTtsModel? From(IShape shape, IAsset asset)
    {
        // Generation data stored on the asset takes precedence over the shape's own properties;
        // when both exist, the shape's text, voice and caption flag are ignored.
        if (asset.GenerationData is ITextToSpeechGenerationData generationData)
        {
            return Build(generationData.SynthesizedText, generationData.Voice, generationData.GenerateCaptions);
        }

        if (shape is ITextToSpeechSoundShape textToSpeech)
        {
            return Build(textToSpeech.SynthesizedText, textToSpeech.Voice, textToSpeech.GenerateCaptions);
        }

        // Null when neither the asset nor the shape carries legacy synthesis.
        return null;
    }

    /// <summary>
    /// A null voice still yields a model, keeping the text and caption flag with every voice field
    /// null.
    /// </summary>
    private static LegacyTtsModel Build(string? text, IVoice? voice, bool generateCaptions) =>
        new(
            text,
            voice?.Id,
            voice?.Name,
            voice?.Gender,
            voice?.LanguageCode,
            voice?.LanguageName,
            voice?.RunningEngine ?? voice?.RecordedEngine,
            generateCaptions);
}
