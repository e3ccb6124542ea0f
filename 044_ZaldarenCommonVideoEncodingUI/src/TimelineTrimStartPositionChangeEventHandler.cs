/*
 * Declares a callback that receives the new trim start position as an int.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void TimelineTrimStartPositionChangeEventHandler(int positionMilliseconds);
	
}
