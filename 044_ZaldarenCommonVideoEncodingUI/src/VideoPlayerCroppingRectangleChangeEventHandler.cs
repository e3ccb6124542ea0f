/*
 * Declares a callback that receives the changed cropping rectangle as a Rectangle.
 */
using System.Drawing;

namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerCroppingRectangleChangeEventHandler(Rectangle croppingRectangle);
	
}
