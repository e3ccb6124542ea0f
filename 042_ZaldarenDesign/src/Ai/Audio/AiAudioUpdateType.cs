/*
 * Bit flags choosing which generated audio to refresh: speech, sound effects, or both combined.
 */
namespace Zaldaren.Design.Ai.Audio
{
    public enum AiAudioUpdateType
    {
        None = 0,
        TextToSpeech = (1 << 0),
        SoundEffects = (1 << 1),

        Both = (TextToSpeech | SoundEffects)
    }
}
