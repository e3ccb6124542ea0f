/*
 * Starts the AI summary workflow. The base command's execute path opens the AI chat side panel and
 * sends this class's display and hidden prompts to the SummaryGenerator agent. The task, resource
 * and trigger strings are all non-blank, so a launch analytics event is tracked each time.
 */
using Zaldaren;
using ElbeLia.Properties;
using AiResources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    internal class RibbonAiSummaryCommand : RibbonAiAssistantBaseCommand
    {
        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonAiSummaryCommandText;

        /// <summary>
        /// Gets the tooltip title for the ribbon control.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                // With no project, or in a multi-language project that is not showing its primary
                // language, the tooltip shows the disabled message. The base OnUpdate derives
                // Enabled from the same check.
                if (!IsSupportedForCurrentLanguage)
                    return AiResources.AiChatDisabledMessage;

                return ElbeLia.Properties.Resources.RibbonAiSummaryCommandToolTip;
            }
        }

        /// <inheritdoc />
        protected override string BeginWorkflowDisplayPrompt =>
            ElbeLia.Properties.Resources.GenerateSummaryDisplayPrompt;

        /// <inheritdoc />
        protected override string BeginWorkflowHiddenPrompt =>
            ElbeLia.Properties.Resources.GenerateSummaryHiddenPrompt;

        /// <inheritdoc />
        protected override ElbeLia.AI.Chat.Agents.KnownAgent KnownAgent =>
            ElbeLia.AI.Chat.Agents.KnownAgent.SummaryGenerator;

        /// <inheritdoc />
        protected override string TaskType => "summary:generate";

        /// <inheritdoc />
        protected override string TaskResourceType => "text";

        /// <inheritdoc />
        protected override string TriggeredFrom => "menu_bar_ai_summary";

        /// <summary>
        /// Creates a new RibbonAiSummaryCommand instance.
        /// </summary>
        public RibbonAiSummaryCommand()
        {
            QuickAccessKey = "MS";
            Image = ElbeLia.Shared.SR.GetSharedImage(ElbeLia.Shared.SharedImages.AiGenerateSummary);
        }
    }
}
