/*
 * Declares the timeline's events for playhead moves, trim start and end changes, trim toggling and
 * disabling, and zoom changes. IVideoPlayer.Initialize receives one.
 */
namespace Zaldaren.Video.Design.Interfaces
{
    public interface ITimelineEventProvider
    {
        event TimelinePlayheadPositionChangeEventHandler PlayheadPositionChange;
        event TimelineTrimStartPositionChangeEventHandler TrimStartPositionChange;
        event TimelineTrimEndPositionChangeEventHandler TrimEndPositionChange;
        event TimelineTrimToggledEventHandler TrimToggled;
        event TimelineTrimDisabledEventHandler TrimDisabled;
        event TimelineZoomChangedEventHandler ZoomChanged;
    }
}
