/*
 * Tracks a shared voice through four states, two of them transitional.
 */
namespace ElbeLia.AI.Audio.Voices;

internal enum SharedVoiceState
{
    NotInMyVoices,
    AddingToMyVoices,
    InMyVoices,
    RemovingFromMyVoices,
}
