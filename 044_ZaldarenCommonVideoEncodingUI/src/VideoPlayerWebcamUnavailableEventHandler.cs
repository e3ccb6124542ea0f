/*
 * Declares a parameterless callback raised when a webcam becomes unavailable.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerWebcamUnavailableEventHandler();
}
