namespace Zaldaren.Common.Video.Encoding.UI
{
	/// <summary>
	/// Declares a callback that receives the new playhead position as an int.
	/// </summary>
	public delegate void TimelinePlayheadPositionChangeEventHandler(int positionMilliseconds);
	
}
