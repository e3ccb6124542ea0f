/*
 * Declares a parameterless callback raised when playback starts.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerPlaybackStartedEventHandler();
	
}
