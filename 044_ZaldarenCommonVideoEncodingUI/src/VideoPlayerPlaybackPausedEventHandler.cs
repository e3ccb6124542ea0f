/*
 * Declares a parameterless callback raised when playback is paused.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerPlaybackPausedEventHandler();
	
}
