/*
 * Extends a closed-captions sound with synthesized text, voice, a caption-generation flag and
 * source checksum.
 */
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.TextToSpeech.ViewModel;

public interface ITextToSpeechSound : IClosedCaptionsSound
{
    string SynthesizedText { get; set; }

    IVoice Voice { get; set; }

    bool GenerateCaptions { get; set; }

    string SourceChecksum { get; set; }
}
