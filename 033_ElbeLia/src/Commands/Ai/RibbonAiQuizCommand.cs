using Zaldaren;
using Zaldaren.Design;
using ElbeLia.Properties;
using AiResources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Launches AI-assisted quiz generation from the Questions tab.
    /// </summary>
    internal class RibbonAiQuizCommand : RibbonAiAssistantBaseCommand
    {
        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonAiQuizCommandText;

        /// <summary>
        /// Gets the tooltip title for the ribbon control.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                if (!IsSupportedForCurrentLanguage)
                    return AiResources.AiChatDisabledMessage;

                return ElbeLia.Properties.Resources.RibbonAiQuizCommandToolTip;
            }
        }

        /// <inheritdoc />
        protected override string BeginWorkflowDisplayPrompt =>
            ElbeLia.Properties.Resources.GenerateQuizDisplayPrompt;

        /// <inheritdoc />
        protected override string BeginWorkflowHiddenPrompt =>
            ElbeLia.Properties.Resources.GenerateQuizHiddenPrompt;

        /// <inheritdoc />
        protected override ElbeLia.AI.Chat.Agents.KnownAgent KnownAgent =>
            ElbeLia.AI.Chat.Agents.KnownAgent.QuizAssistant;

        /// <inheritdoc />
        protected override string TaskType => "quiz:generate";

        /// <inheritdoc />
        protected override string TaskResourceType => "quiz";

        /// <inheritdoc />
        protected override string TriggeredFrom => "menu_bar_ai_quiz";

        /// <summary>
        /// Creates a new Questions Tab instance.
        /// </summary>
        public RibbonAiQuizCommand()
        {
            // Shares the "MQ" key with RibbonAiModifyQuestionCommand.
            QuickAccessKey = "MQ";
            // The Storyboard subclass replaces this image with AiGenerateQuiz.
            Image = ElbeLia.Shared.SR.GetSharedImage(ElbeLia.Shared.SharedImages.AiGenerateQuestion);
        }
    }
}
