/*
 * Text-to-speech sound that resolves its synthesized text, voice and sound source separately for
 * each language, plus a settable auto-type name.
 */
using Zaldaren.Model;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Enums;
using System.Xml.Serialization;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes
{
    public interface ICompositeSound : ITextToSpeechSoundShape
    {
        string GetSynthesizedTextForLanguage(Zaldaren.Translation.ILanguage language);
        IVoice GetVoiceForLanguage(Zaldaren.Translation.ILanguage language);
        /// <summary>
        /// The source type can differ from one language to another, so check it for each language.
        /// </summary>
        SoundSourceType GetSoundSourceTypeForLanguage(Zaldaren.Translation.ILanguage language);
        string AutoTypeName { get; set; }
    }
}
