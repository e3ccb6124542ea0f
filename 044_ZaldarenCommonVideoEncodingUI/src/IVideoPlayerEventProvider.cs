/*
 * Declares the events a video player raises for position, playback state, cropping, overlay
 * deletion, source changes and webcam availability.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public interface IVideoPlayerEventProvider
	{
		event VideoPlayerPositionChangeEventHandler CurrentPositionChange;
		
		event VideoPlayerPlaybackStartedEventHandler PlaybackStarted;
		
		event VideoPlayerPlaybackPausedEventHandler PlaybackPaused;
		
		event VideoPlayerPlaybackStoppedEventHandler PlaybackStopped;
		
		/// <summary>
		/// Passes the new rectangle as a System.Drawing.Rectangle, while deleting the rectangle
		/// goes through the separate parameterless event below.
		/// </summary>
		event VideoPlayerCroppingRectangleChangeEventHandler CroppingRectangleChanged;
		
		event VideoPlayerCroppingRectangleDeletedEventHandler CroppingRectangleDeleted;
		
		event VideoPlayerImageOverlayDeletedEventHandler ImageOverlayDeleted;
		
		event VideoPlayerSourceVideoChanged SourceVideoChanged;
		
		event VideoPlayerWebcamAvailableEventHandler WebcamAvailable;
		
		event VideoPlayerWebcamUnavailableEventHandler WebcamUnavailable;
	}
}
