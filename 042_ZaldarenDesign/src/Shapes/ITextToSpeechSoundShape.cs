/*
 * Text-to-speech sound shape with closed captions, set up in one Initialize call from the source
 * text, voice, slide, audio file path and word timings.
 */
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.TextToSpeech.ViewModel;

namespace Zaldaren.Design.Shapes;

public interface ITextToSpeechSoundShape : ISound, ITextToSpeechSound, IClosedCaptionsSound
{
    void Initialize(string ttsText,
                    IVoice ttsVoice,
                    ISlideBase slide,
                    string soundFilePath,
                    WordTiming[] wordTimings);
}
