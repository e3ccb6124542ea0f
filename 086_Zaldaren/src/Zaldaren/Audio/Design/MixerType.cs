/*
 * Names two mixer kinds: playback and recording.
 */
namespace Zaldaren.Audio.Design
{
    public enum MixerType
    {
        PlayBack ,
        Recording
    }
}
