using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// A set of extensions that make it easier to deal with common generationData properties.
/// </summary>
public static class GenerationDataExtensions
{
    public static string? GetSynthesizedText(this IGenerationData generationData)
    {
        // Text-to-speech data is checked first; any other kind of generation data gives null.
        return generationData is ITextToSpeechGenerationData textToSpeechGenerationData
            ? textToSpeechGenerationData.SynthesizedText
            : generationData is AiAudioTtsGenerationData aiAudioTtsGenerationData
                ? aiAudioTtsGenerationData.Text
                : null;
    }

    public static string? GetSynthesizedTextForLanguage(this IGenerationData generationData, ILanguage language)
    {
        return generationData is ITextToSpeechGenerationData textToSpeechGenerationData
                   ? textToSpeechGenerationData.GetScriptForLanguage(language)
                   : generationData is AiAudioTtsGenerationData aiAudioTtsGenerationData
                       ? aiAudioTtsGenerationData.GetScriptForLanguage(language)
                       : null;
    }

    /// <summary>
    /// Gets synthesized text (also known as "ssml" or "spoken script") for a given language. This value should always
    /// be non-null, but may be an empty string.
    /// </summary>
    /// <param name="asset">The asset.</param>
    /// <param name="language">The language.</param>
    public static string? GetSynthesizedTextForLanguage(this IAsset asset, ILanguage? language)
    {
        // A null language, null asset or primary language all read the asset's own script; an
        // empty string is returned in place of null.
        if (language == null ||
            asset == null ||
            ProjectProvider.Current.Languages.IsPrimary(language))
        {
            return asset?.GenerationData?.GetSynthesizedText() ?? string.Empty;
        }

        // Without a variant the script comes from the asset's per-language script, falling back to
        // an empty string.
        if (!asset.Variants.HasVariantForLanguage(language))
        {
            return asset.GenerationData?.GetSynthesizedTextForLanguage(language) ?? string.Empty;
        }

        var languageAsset = asset.Variants.GetAssetForLanguage(language);

        // A variant's own text is returned, falling back to an empty string like the other
        // paths.
        return languageAsset?.GenerationData?.GetSynthesizedText() ?? string.Empty;
    }

    /// <summary>
    /// Gets the voice for a specific language. If the language is not the primary language and there's not a language
    /// specific asset, the default voice for that language is returned, falling back to the asset's own voice.
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="language"></param>
    public static IVoice? GetVoiceForLanguage(this IAsset asset, ILanguage? language)
    {
        var voice = (asset?.GenerationData as ITextToSpeechGenerationData)?.Voice;

        // A null language is passed to IsPrimary here, unlike in GetSynthesizedTextForLanguage.
        if (asset == null ||
            ProjectProvider.Current.Languages.IsPrimary(language))
        {
            return voice;
        }

        if (!asset.Variants.HasVariantForLanguage(language))
        {
            // The asset's own voice is the fallback when there is no default voice for that
            // language.
            return TextToSpeechGenerationDataTranslatableString.GetDefaultVoiceForCultureInfo(language, voice);
        }

        // Null when the variant is missing or is not text-to-speech data; the asset's voice is not
        // used here.
        return (asset.Variants.GetAssetForLanguage(language)?.GenerationData as ITextToSpeechGenerationData)?.Voice;
    }
}
