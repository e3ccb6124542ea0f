/*
 * Declares a callback carrying the trim flag and both trim positions in milliseconds.
 */
namespace Zaldaren.Video.Design.Interfaces
{

    public delegate void TimelineTrimToggledEventHandler(bool enabled, int trimStartPositionMilliseconds, int trimEndPositionMilliseconds);
}
