/*
 * Declares the player's events and their delegate types: position changes in milliseconds;
 * playback started, paused and stopped; cropping rectangle changed or deleted; image overlay
 * deleted; and source video changed, with its new size. The parameterless delegates carry no
 * state, so handlers that need a position or size must read it from the player.
 */
using System.Drawing;

namespace Zaldaren.Video.Design.Interfaces
{
    public interface IVideoPlayerEventProvider
    {
        event VideoPlayerPositionChangeEventHandler CurrentPositionChange;
        event VideoPlayerPlaybackStartedEventHandler PlaybackStarted;
        event VideoPlayerPlaybackPausedEventHandler PlaybackPaused;
        event VideoPlayerPlaybackStoppedEventHandler PlaybackStopped;

        event VideoPlayerCroppingRectangleChangeEventHandler CroppingRectangleChanged;
        event VideoPlayerCroppingRectangleDeletedEventHandler CroppingRectangleDeleted;

        event VideoPlayerImageOverlayDeletedEventHandler ImageOverlayDeleted;
        event VideoPlayerSourceVideoChanged SourceVideoChanged;
    }

    public delegate void VideoPlayerSourceVideoChanged(Size videoSize);
    public delegate void VideoPlayerImageOverlayDeletedEventHandler();
    public delegate void VideoPlayerPositionChangeEventHandler(int positionMilliseconds);
    public delegate void VideoPlayerCroppingRectangleChangeEventHandler(Rectangle croppingRectangle);
    public delegate void VideoPlayerCroppingRectangleDeletedEventHandler();
    public delegate void VideoPlayerPlaybackStartedEventHandler();
    public delegate void VideoPlayerPlaybackPausedEventHandler();
    public delegate void VideoPlayerPlaybackStoppedEventHandler();
}
