/*
 * Declares a callback that receives the new trim end position as an int.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void TimelineTrimEndPositionChangeEventHandler(int positionMilliseconds);
	
}
