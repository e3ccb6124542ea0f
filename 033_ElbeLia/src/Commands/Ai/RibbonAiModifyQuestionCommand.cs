/*
 * Starts the AI edit-question workflow for the question on the current slide. The inherited
 * execute path opens the AI chat panel and sends the modify prompts to the QuizAssistant agent,
 * with "question:edit" launch analytics. OnUpdate here narrows the base enablement to supported
 * question types that are not surveys.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared;
using AiResources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Launches AI-assisted question modification for the currently selected question.
    /// </summary>
    internal sealed class RibbonAiModifyQuestionCommand : RibbonAiAssistantBaseCommand
    {
        /// <summary>
        /// Creates a new Questions Tab instance.
        /// </summary>
        public RibbonAiModifyQuestionCommand()
        {
            QuickAccessKey = "MQ";
            Image = SR.GetSharedImage(SharedImages.AiModifyQuestion);
            Events |= ProjectEvent.CurrentSlideChanged;
        }

        /// <summary>
        /// Gets the ribbon text for this command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonAiModifyQuestionCommandText;

        /// <summary>
        /// Gets the tooltip title for this command.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                if (!IsSupportedForCurrentLanguage)
                    return AiResources.AiChatDisabledMessage;

                return ElbeLia.Properties.Resources.RibbonAiModifyQuestionCommandToolTip;
            }
        }

        /// <inheritdoc />
        protected override string BeginWorkflowDisplayPrompt =>
            ElbeLia.Properties.Resources.ModifyQuestionDisplayPrompt;

        /// <inheritdoc />
        protected override string BeginWorkflowHiddenPrompt =>
            ElbeLia.Properties.Resources.ModifyQuestionHiddenPrompt;

        /// <inheritdoc />
        protected override KnownAgent KnownAgent => KnownAgent.QuizAssistant;

        /// <inheritdoc />
        protected override string TaskType => "question:edit";

        /// <inheritdoc />
        protected override string TaskResourceType => "question";

        /// <inheritdoc />
        protected override string TriggeredFrom => "menu_bar_ai_modify_question";

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Reads the current question interaction through the Questions tab command. It may be
            // null; the checks below short-circuit before any member of it is read.
            IInteractionBaseShape interaction = RibbonTabQuestionCommand.GetInteraction();

            var isSupportedQuestionType = Enabled;

            // The type test runs only when the base language check left the command enabled. The
            // interaction must be multiple choice and either not true/false or also multiple
            // response. For example, a shape that is both multiple choice and true/false but not
            // multiple response disables the command.
            if (isSupportedQuestionType)
                isSupportedQuestionType = (interaction is IMultipleChoiceInteractionShape) &&
                                          (!(interaction is ITrueFalseInteractionShape) ||
                                           (interaction is IMultipleResponseInteractionShape));

            // IsSurvey is evaluated only when the type test passed, so interaction is non-null at
            // that point. Survey questions keep the command disabled.
            Enabled = isSupportedQuestionType && !interaction.IsSurvey;
        }
    }
}
