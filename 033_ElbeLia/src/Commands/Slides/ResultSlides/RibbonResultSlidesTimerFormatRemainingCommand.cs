/*
 * Timer format option for Remaining. Its text, icon, checked state and undoable change all come
 * from the shared base.
 */
using Zaldaren.Design.Publish.Player;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimerFormatRemainingCommand : RibbonResultSlidesTimerFormatCommandBase
    {
        public override PlayerTimerFormat PlayerTimerFormat { get; } = PlayerTimerFormat.Remaining;

        internal RibbonResultSlidesTimerFormatRemainingCommand()
        {
            QuickAccessKey = "T";
        }
    }
}
