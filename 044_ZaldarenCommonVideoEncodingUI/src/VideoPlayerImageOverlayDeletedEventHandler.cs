/*
 * Declares a parameterless callback raised when the image overlay is deleted.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerImageOverlayDeletedEventHandler();
	
}
