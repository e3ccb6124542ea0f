/*
 * AI sound kinds: sound effects or text to speech.
 */
namespace Zaldaren.Enums
{
    public enum AiSoundType
    {
        SoundEffects,
        TextToSpeech
    }
}
