/*
 * Reports speaker and microphone volume, each as a current value and a maximum.
 */
namespace Zaldaren.Capture.Recording;

public interface IVolumeProvider
{
    int MaxSpeakerVolume { get; }
    int CurrentSpeakerVolume { get; }
    int MaxMicVolume { get; }
    int CurrentMicVolume { get; }
}
