/*
 * Declares a callback that receives the trim flag and both trim bounds together.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public delegate void TimelineTrimToggledEventHandler(bool enabled, int trimStartPositionMilliseconds,
	                                                     int trimEndPositionMilliseconds);
	
}
