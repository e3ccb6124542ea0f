/*
 * Declares a single operation that stops playback of a given PlayableAudio.
 */
namespace ElbeLia.AI.Audio;

internal interface IAiAudioPlayer
{
    void Stop(ElbeLia.Ai.Audio.ViewModel.PlayableAudio playableAudio);
}
