/*
 * Lists playback states, with None as the zero value and so the default.
 */
namespace Zaldaren.Video.Design
{
    public enum PlaybackState
    {
        None,
        Playing,
        Paused,
        Stopped
    }
}
