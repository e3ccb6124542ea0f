/*
 * Timer format option whose PlayerTimerFormat has no initializer, so it uses the enum's default
 * value.
 */
using Zaldaren.Design.Publish.Player;

namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimerFormatNoneCommand : RibbonResultSlidesTimerFormatCommandBase
    {
        public override PlayerTimerFormat PlayerTimerFormat { get; }

        internal RibbonResultSlidesTimerFormatNoneCommand()
        {
            QuickAccessKey = "T";
        }
    }
}
