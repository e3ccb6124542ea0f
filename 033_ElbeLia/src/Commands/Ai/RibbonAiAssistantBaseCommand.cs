using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.Forms;
using Autofac;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Base command used by the Storyline AI Assistant's ribbon workflows.
    /// </summary>
    internal abstract class RibbonAiAssistantBaseCommand : AsyncBaseCommand
    {
        /// <summary>
        /// Resolved lazily on first execute and then reused for the lifetime of the command.
        /// </summary>
        private IChatMessageService chatMessageService;

        protected RibbonAiAssistantBaseCommand()
        {
            // These events make OnUpdate run again, so Enabled follows the project language and
            // slide set.
            Events |= ProjectEvent.CurrentSlideChanged
                    | ProjectEvent.CurrentSlideChanged
                    | ProjectEvent.CurrentSlideChanged
                    | ProjectEvent.ViewChanged;
        }

        /// <summary>
        /// Gets the chat prompt shown to the user when this workflow starts.
        /// </summary>
        protected abstract string BeginWorkflowDisplayPrompt { get; }

        /// <summary>
        /// Gets the hidden prompt sent to the built-in Storyline AI Assistant.
        /// </summary>
        protected abstract string BeginWorkflowHiddenPrompt { get; }

        /// <summary>
        /// Gets the known agent used for this workflow's chat request.
        /// </summary>
        protected abstract KnownAgent KnownAgent { get; }

        /// <summary>
        /// Gets the machine-readable task type used for hosted history and analytics.
        /// </summary>
        protected abstract string TaskType { get; }

        /// <summary>
        /// Gets the output resource type tracked for this workflow.
        /// </summary>
        protected abstract string TaskResourceType { get; }

        /// <summary>
        /// Gets the analytics source identifier for this workflow.
        /// </summary>
        protected abstract string TriggeredFrom { get; }

        /// <summary>
        /// Returns <c>true</c> when the current Storyline project can use AI Assistant workflows.
        /// </summary>
        protected static bool IsSupportedForCurrentLanguage
        {
            get
            {
                // With no project open, every AI workflow is disabled.
                if (Project == null)
                    return false;

                // In a multi-language project, workflows run only while the primary language is
                // displayed; a single-language project always passes.
                if (Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage())
                    return false;

                return true;
            }
        }

        /// <inheritdoc />
        protected override async Task OnExecuteAsync(params object[] values)
        {
            // Shows the engagement window and stops when the AI Assistant subscription feature is
            // unavailable.
            if (!ElbeLia.Engagement.EngagementWindow.ShowWindowIfFeatureUnavailable(
                    SubscriptionFeatures.AiAssistant))
                return;

            ((exMainForm)MainForm).FocusRightSidePanel(GetCommand<SidePanelAiChatCommand>());

            // The chat panel is focused before the workflow starts, so the request appears in a
            // visible panel.
            await BeginWorkflowAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Visibility follows the subscription, and enablement follows the language. Subclasses
        /// call base first and then narrow Enabled further.
        /// </summary>
        protected override void OnUpdate()
        {
            Visible = Zaldaren.Configuration.FeatureExtensions.IsAvailable(Features.AiAssistantSubscription);

            Enabled = IsSupportedForCurrentLanguage;
        }

        private async Task BeginWorkflowAsync()
        {
            chatMessageService ??= ContainerFactoryBase.Container.Resolve<IChatMessageService>();

            // Must run before sending, because its result tells SendChatMessageAsync whether
            // analytics were recorded.
            var includeAnalytics = TryTrackLaunchAnalytics();

            await chatMessageService.SendChatMessageAsync(
                BeginWorkflowDisplayPrompt,
                BeginWorkflowHiddenPrompt,
                KnownAgent,
                null,
                includeAnalytics,
                null).ConfigureAwait(false);
        }

        private bool TryTrackLaunchAnalytics()
        {
            // If any analytics field is blank, no launch is tracked, and the message is sent with
            // includeAnalytics set to false.
            if (string.IsNullOrWhiteSpace(TaskType) ||
                string.IsNullOrWhiteSpace(TaskResourceType) ||
                string.IsNullOrWhiteSpace(TriggeredFrom))
                return false;

            chatMessageService.TrackAiTaskLaunched(TaskType, TaskResourceType, TriggeredFrom);
            return true;
        }
    }
}
