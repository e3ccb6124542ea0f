/*
 * Picks, per target language, the text-to-speech handler that matches that language's generation
 * data, and forwards the translation to it. Language-specific data wins over the base
 * generationData, and data of any other kind leaves the translation untouched.
 */
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Shapes;
using Zaldaren.Globalization;
using Zaldaren.Translation;
using AiAudioTtsGenerationData = Zaldaren.Design.Ai.Audio.AiAudioTtsGenerationData;

namespace ElbeLia.Localization;

public sealed class CompositeSoundTranslatableString : GenerationDataTranslatableString
{
    public override void SetTargetTextForLanguage(TranslationArgs args)
    {
        if (!VariantGenerationData.TryGetValue(args.Language.Name, out var variantTtsGenerationData))
        {
            variantTtsGenerationData = generationData;
        }

        // The arms are tested in order, and a fresh handler with the same target and asset is
        // built on each call.
        GenerationDataTranslatableString generationDataTranslatableString = variantTtsGenerationData switch
        {
            ITextToSpeechGenerationData => new TextToSpeechGenerationDataTranslatableString(target, asset),
            AiAudioTtsGenerationData => new AiTextToSpeechGenerationDataTranslatableString(target, asset),
            _ => null
        };

        generationDataTranslatableString?.SetTargetTextForLanguage(args);
    }

    public CompositeSoundTranslatableString(TranslationTarget target, IAsset asset) : base(target, asset)
    {
    }
}
