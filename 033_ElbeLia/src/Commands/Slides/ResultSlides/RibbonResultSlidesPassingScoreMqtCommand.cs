/*
 * A distinct type that adds nothing, so it behaves exactly like
 * RibbonResultSlidesPassingScoreCommand.
 */
namespace ElbeLia.Commands.Slides.ResultSlides
{
	internal sealed class RibbonResultSlidesPassingScoreMqtCommand : RibbonResultSlidesPassingScoreCommand
	{
	}
}
