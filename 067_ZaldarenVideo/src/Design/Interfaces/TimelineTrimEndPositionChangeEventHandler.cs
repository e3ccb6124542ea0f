/*
 * Declares a callback carrying the new trim end position in milliseconds.
 */
namespace Zaldaren.Video.Design.Interfaces
{
    public delegate void TimelineTrimEndPositionChangeEventHandler(int positionMilliseconds);
}
