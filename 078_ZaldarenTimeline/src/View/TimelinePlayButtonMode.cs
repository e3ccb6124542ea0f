/*
 * Which action the play button offers: a play/pause toggle or stop.
 */
namespace Zaldaren.Timeline.View
{
    public enum TimelinePlayButtonMode
    {
        PlayPause,
        Stop
    }
}
