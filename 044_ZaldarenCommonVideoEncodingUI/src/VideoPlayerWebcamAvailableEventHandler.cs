/*
 * Declares a parameterless callback raised when a webcam becomes available.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerWebcamAvailableEventHandler();
}
