/*
 * Declares a parameterless callback raised when playback stops.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerPlaybackStoppedEventHandler();
	
}
