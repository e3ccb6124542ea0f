/*
 * Audio update scope: None, TextToSpeech, SoundEffects, or Both kinds together.
 */
namespace ElbeLia.Ai.Audio.ViewModel
{
    internal enum AiAudioUpdateType
    {
        None,
        TextToSpeech,
        SoundEffects,
        Both
    }
}
