/*
 * Declares a callback carrying the new trim start position in milliseconds.
 */
namespace Zaldaren.Video.Design.Interfaces
{
    public delegate void TimelineTrimStartPositionChangeEventHandler(int positionMilliseconds);
}
