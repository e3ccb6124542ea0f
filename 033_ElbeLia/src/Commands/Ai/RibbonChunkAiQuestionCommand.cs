using Zaldaren;
using Zaldaren.Configuration;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Ribbon chunk associated with the Questions ribbon tab.
    /// </summary>
    internal class RibbonChunkAiQuestionCommand : RibbonChunkAiCommand
    {
        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        public override string Text => "AI Assistant";

        /// <summary>
        /// Overrides the empty base OnUpdate so that visibility is also refreshed on normal
        /// updates, not only through the subscription-status hook.
        /// </summary>
        protected override void OnUpdate()
        {
            Visible = ((IFeature)Features.AiAssistantSubscription).IsAvailable();
        }
    }
}
