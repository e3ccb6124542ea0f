/*
 * Declares a callback receiving ZoomChangedEventArgs, used by the timeline's ZoomChanged event.
 */
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Video.Design.Interfaces
{
    public delegate void TimelineZoomChangedEventHandler(ZoomChangedEventArgs args);
}
