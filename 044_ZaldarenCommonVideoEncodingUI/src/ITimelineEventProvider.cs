/*
 * Declares the events a timeline raises when its playhead or trim bounds move, or trimming is
 * toggled or disabled.
 */
namespace Zaldaren.Common.Video.Encoding.UI
{
	public interface ITimelineEventProvider
	{
		event TimelinePlayheadPositionChangeEventHandler PlayheadPositionChange;
		
		event TimelineTrimStartPositionChangeEventHandler TrimStartPositionChange;
		
		event TimelineTrimEndPositionChangeEventHandler TrimEndPositionChange;
		
		/// <summary>
		/// Passes the new enabled state together with both trim bounds in one call.
		/// </summary>
		event TimelineTrimToggledEventHandler TrimToggled;
		
		event TimelineTrimDisabledEventHandler TrimDisabled;
	}
}
