using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Resources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Launches AI-assisted question drafting from the Storyboard tab.
    /// </summary>
    internal sealed class RibbonAiAddQuestionStoryboardCommand : RibbonAiAddQuestionFromQuestionToolsCommand
    {
        /// <summary>
        /// Creates a new Storyboard Tab instance.
        /// </summary>
        public RibbonAiAddQuestionStoryboardCommand()
        {
            // Added to the base class's slide and tab events so that enablement is re-evaluated
            // when the current slide changes.
            Events |= ProjectEvent.CurrentSlideChanged;
        }

        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonAiAddQuestionCommandText;

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The base result is kept and narrowed, so the language rule still applies; from the
            // Storyboard tab a current slide is also required.
            Enabled = Enabled && (ProjectProvider.CurrentSlide != null);
        }
    }
}
