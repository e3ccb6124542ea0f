/*
 * Ribbon command that takes all its behaviour from RibbonResultSlidesEndQuizAfterCommand.
 */
namespace ElbeLia.Commands.Slides.ResultSlides
{
    internal sealed class RibbonResultSlidesTimeCommand : RibbonResultSlidesEndQuizAfterCommand
    {
        public RibbonResultSlidesTimeCommand()
        {
        }
    }
}
