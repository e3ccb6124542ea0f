/*
 * AI audio service areas: speech, voices, sound effects, voice library, cloning.
 */
namespace Zaldaren.Design.Ai.Audio;

public enum AiAudioServiceType
{
    TextToSpeech,
    Voices,
    SoundEffects,
    VoiceLibrary,
    VoiceCloning
}
