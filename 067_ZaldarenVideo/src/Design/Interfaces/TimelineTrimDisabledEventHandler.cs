/*
 * Declares the parameterless callback type used by the timeline's TrimDisabled event.
 */
namespace Zaldaren.Video.Design.Interfaces
{
    public delegate void TimelineTrimDisabledEventHandler();
}
