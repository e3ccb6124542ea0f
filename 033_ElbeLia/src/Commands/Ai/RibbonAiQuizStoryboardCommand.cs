using ElbeLia.Properties;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Launches AI-assisted quiz generation from the Storyboard tab.
    /// </summary>
    internal sealed class RibbonAiQuizStoryboardCommand : RibbonAiQuizCommand
    {
        /// <summary>
        /// Creates a new Storyboard Tab instance.
        /// </summary>
        public RibbonAiQuizStoryboardCommand()
        {
            // Only the image and text differ from the Questions-tab quiz command; prompts, agent
            // and analytics are inherited.
            Image = ElbeLia.Shared.SR.GetSharedImage(ElbeLia.Shared.SharedImages.AiGenerateQuiz);
        }

        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonAiQuizStoryboardCommandText;
    }
}
