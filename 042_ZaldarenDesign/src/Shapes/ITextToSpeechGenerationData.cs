/*
 * Generation settings for text-to-speech: the synthesized text, also offered as a localized
 * string, a default voice with per-language lookup, and a captions switch. It also carries the
 * translatable, closed-caption and general generation-data contracts.
 */
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

public interface ITextToSpeechGenerationData : ITranslatableGenerationData,
                                               IClosedCaptionedGenerationData,
                                               IGenerationData
{
    bool GenerateCaptions { get; set; }

    IVoice Voice { get; set; }

    string SynthesizedText { get; set; }
    LocalizedString LocalizedSynthesizedText { get; }

    IVoice GetVoiceForLanguage(ILanguage language);
}
