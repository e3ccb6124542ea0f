/*
 * Declares a callback that receives the player's current position as an int.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void VideoPlayerPositionChangeEventHandler(int positionMilliseconds);
	
}
