/*
 * Declares a callback carrying the new playhead position in milliseconds.
 */
namespace Zaldaren.Video.Design.Interfaces
{
    public delegate void TimelinePlayheadPositionChangeEventHandler(int positionMilliseconds);
}
