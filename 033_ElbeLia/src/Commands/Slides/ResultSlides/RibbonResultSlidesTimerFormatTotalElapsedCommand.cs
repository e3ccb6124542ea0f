/*
 * Timer format option for TotalElapsed. It relies on the shared base for its text, icon, checked
 * state and undoable change.
 */
using Zaldaren.Design.Publish.Player;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimerFormatTotalElapsedCommand : RibbonResultSlidesTimerFormatCommandBase
    {
        public override PlayerTimerFormat PlayerTimerFormat { get; } = PlayerTimerFormat.TotalElapsed;

        internal RibbonResultSlidesTimerFormatTotalElapsedCommand()
        {
            QuickAccessKey = "T";
        }
    }
}
