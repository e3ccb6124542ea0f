/*
 * Declares a parameterless callback raised when the cropping rectangle is deleted.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerCroppingRectangleDeletedEventHandler();
	
}
