/*
 * Six AI audio service kinds, implicitly numbered 0 to 5 in order.
 */
namespace ElbeLia.Ai.Audio
{
    public enum AiAudioServiceType
    {
        TextToSpeech,
        Voices,
        SoundEffects,
        VoiceDesigner,
        VoiceCloning,
        VoiceLibrary,
    }
}
