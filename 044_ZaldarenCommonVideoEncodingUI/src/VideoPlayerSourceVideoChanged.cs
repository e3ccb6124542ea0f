/*
 * Declares a callback that receives the new source video size as a Size.
 */
using System.Drawing;

namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerSourceVideoChanged(Size videoSize);
	
}
