/*
 * Playback states; AddOrUpdate treats Unknown as keeping the current state.
 */
namespace Zaldaren.PublishToMp4;

internal enum VideoState
{
    Unknown = 0,
    Playing = 1,
    Paused = 2,
    Stopped = 3
}
