/*
 * Names two kinds of sound: sound effects and text-to-speech.
 */
namespace ElbeLia.Shapes
{
    public enum AiSoundType
    {
        /// <summary>
        /// First member, so it has value zero and is the enum's default.
        /// </summary>
        SoundEffects,
        TextToSpeech,
    }
}
