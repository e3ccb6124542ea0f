/*
 * Timer format option for Elapsed. The shared base command supplies its text, icon, checked state
 * and undoable change.
 */
using Zaldaren.Design.Publish.Player;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimerFormatElapsedCommand : RibbonResultSlidesTimerFormatCommandBase
    {
        public override PlayerTimerFormat PlayerTimerFormat { get; } = PlayerTimerFormat.Elapsed;

        internal RibbonResultSlidesTimerFormatElapsedCommand()
        {
            QuickAccessKey = "T";
        }
    }
}
