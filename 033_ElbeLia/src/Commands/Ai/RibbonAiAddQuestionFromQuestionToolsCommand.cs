using Zaldaren;
using ElbeLia.Properties;
using AiResources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Launches AI-assisted question drafting from the Questions tab.
    /// </summary>
    internal class RibbonAiAddQuestionFromQuestionToolsCommand : RibbonAiAssistantBaseCommand
    {
        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonAiAddQuestionFromQuestionToolsCommandText;

        /// <summary>
        /// Gets the tooltip title for the ribbon control.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                // When a multi-language project is showing a non-primary language, the tooltip
                // explains why the command is disabled instead of describing it.
                if (!IsSupportedForCurrentLanguage)
                    return AiResources.AiChatDisabledMessage;

                return ElbeLia.Properties.Resources.RibbonAiAddQuestionCommandToolTip;
            }
        }

        /// <inheritdoc />
        protected override string BeginWorkflowDisplayPrompt =>
            ElbeLia.Properties.Resources.GenerateQuestionDisplayPrompt;

        /// <inheritdoc />
        protected override string BeginWorkflowHiddenPrompt =>
            ElbeLia.Properties.Resources.GenerateQuestionHiddenPrompt;

        /// <inheritdoc />
        protected override ElbeLia.AI.Chat.Agents.KnownAgent KnownAgent =>
            ElbeLia.AI.Chat.Agents.KnownAgent.QuizAssistant;

        /// <inheritdoc />
        protected override string TaskType => "question:generate";

        /// <inheritdoc />
        protected override string TaskResourceType => "question";

        /// <inheritdoc />
        protected override string TriggeredFrom => "menu_bar_ai_question";

        /// <summary>
        /// Creates a new Questions Tab instance.
        /// </summary>
        public RibbonAiAddQuestionFromQuestionToolsCommand()
        {
            // This command and RibbonInsertAiAudioCommand both use "MA", and RibbonAiQuizCommand
            // and RibbonAiModifyQuestionCommand both use "MQ"; a clash only matters if two of them
            // share a ribbon tab.
            QuickAccessKey = "MA";
            // The Storyboard subclass keeps this image; only its Text and enablement differ.
            Image = ElbeLia.Shared.SR.GetSharedImage(ElbeLia.Shared.SharedImages.AiQuestion);
        }
    }
}
