using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.Ai.QuizMagicImport.View;
using ElbeLia.Engagement;
using ElbeLia.Forms;
using ElbeLia.Shared;
using Autofac;
using System.Windows.Forms;
using AiResources = ElbeLia.AI.Properties.Resources;
using SlidesResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Starts the Quiz Magic Import dialog from the Questions ribbon tab.
    /// </summary>
    internal sealed class RibbonQuizMagicImportCommand : BaseCommand
    {
        /// <summary>
        /// Gets a value indicating whether Quiz Magic Import can run for the current project language.
        /// </summary>
        private static bool IsSupportedForCurrentLanguage
        {
            get
            {
                // Read once into a local variable, so both checks use the same project instance.
                var project = Project;

                if (project == null)
                    return false;

                // In a multi-language project, import is allowed only while the primary language
                // is displayed.
                if (project.IsMultiLanguageProject && !project.Languages.IsDisplayingPrimaryLanguage())
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => SlidesResources.RibbonQuizMagicImportCommandText;

        /// <summary>
        /// Gets the tooltip title for the ribbon item.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                if (!IsSupportedForCurrentLanguage)
                    return AiResources.AiChatDisabledMessage;

                return SlidesResources.RibbonQuizMagicImportCommandToolTip;
            }
        }

        /// <summary>
        /// Creates a new RibbonQuizMagicImportCommand instance.
        /// </summary>
        public RibbonQuizMagicImportCommand()
        {
            Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ViewChanged;
            QuickAccessKey = "MU";
            Image = SR.GetSharedImage(SharedImages.AiGenerateQuiz);
        }

        protected override void OnExecute(params object[] values)
        {
            if (!EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
                return;

            // Both checks are needed: the subscription gate can show the engagement window, while
            // the MagicImportQuiz feature flag simply stops without showing anything.
            if (!((IFeature)Features.MagicImportQuiz).IsAvailable())
                return;

            // Modal over the main window; the command returns only after the dialog closes.
            QuizMagicImportDialog.ShowModal(MainForm.Handle);
        }

        protected override void OnUpdate()
        {
            // Hidden unless both the feature flag and the subscription are available; enablement
            // depends only on the language.
            Visible = ((IFeature)Features.MagicImportQuiz).IsAvailable()
                      && ((IFeature)Features.AiAssistantSubscription).IsAvailable();

            Enabled = IsSupportedForCurrentLanguage;
        }
    }
}
