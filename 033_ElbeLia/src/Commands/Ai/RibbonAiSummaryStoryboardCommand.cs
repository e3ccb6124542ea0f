/*
 * Storyboard-tab variant of the summary command that keeps its prompts, agent, analytics and
 * enablement, and changes only the ribbon image.
 */
namespace ElbeLia.Commands.Ai
{
    internal sealed class RibbonAiSummaryStoryboardCommand : RibbonAiSummaryCommand
    {
        /// <summary>
        /// Creates a new RibbonAiSummaryStoryboardCommand instance.
        /// </summary>
        public RibbonAiSummaryStoryboardCommand()
        {
            Image = ElbeLia.Shared.SR.GetSharedImage(ElbeLia.Shared.SharedImages.AiGenerateSummaryStoryboard);
        }
    }
}
