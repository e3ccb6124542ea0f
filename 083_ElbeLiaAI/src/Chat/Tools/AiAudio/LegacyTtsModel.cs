/*
 * Captures the text-to-speech settings of an existing audio shape as a flat record of text, voice
 * details and caption flag. From prefers the asset's generation data and falls back to the shape's
 * own TTS properties only when the asset has none. If neither source is TTS, it returns null.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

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
    public static LegacyTtsModel? From(IShape shape, IAsset asset)
    {
        if (asset.GenerationData is ITextToSpeechGenerationData assetGenerationData)
        {
            return Build(assetGenerationData.SynthesizedText, assetGenerationData.Voice, assetGenerationData.GenerateCaptions);
        }

        if (shape is ITextToSpeechSoundShape ttsShape)
        {
            return Build(ttsShape.SynthesizedText, ttsShape.Voice, ttsShape.GenerateCaptions);
        }

        return null;
    }

    /// <summary>
    /// A null voice leaves every voice field null while the text and caption flag are still kept.
    /// </summary>
    private static LegacyTtsModel Build(string text, Zaldaren.Design.TextToSpeech.IVoice? voice, bool generateCaptions)
    {
        return new LegacyTtsModel(
            text,
            voice?.Id,
            voice?.Name,
            voice?.Gender,
            voice?.LanguageCode,
            voice?.LanguageName,
            voice?.RunningEngine ?? voice?.RecordedEngine,
            generateCaptions);
    }
}
