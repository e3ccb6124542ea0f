using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using ElbeLia.Localization;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization.NovaCredits;
using Zaldaren.Globalization;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model.BillingDecision;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using ThreeSixtyModel = Zaldaren.ThreeSixty.Model;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.Localization
{
    /// <summary>
    /// Updates the translations of a translated course: the text changed since the last translation is
    /// sent for every translation language of the course, with the settings of the course (the course
    /// updates dialog may change the glossary), and applied as the translate command applies it.
    /// It is enabled while the course holds such changes; the localization menu checks for them each
    /// time it opens.
    /// </summary>
    public sealed class RibbonUpdateTranslationsMenuCommand : BaseCommand
    {
        private bool hasUpdates;

        internal RibbonUpdateTranslationsMenuCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Globe);
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged;
        }

        public override string Text => Resources.UpdateTranslations;

        public override string ToolTipTitle => Resources.UpdateTranslations;

        protected override void OnUpdate()
        {
            Visible = Project?.IsMultiLanguageProject ?? false;
            Enabled = Visible && hasUpdates;
        }

        /// <summary>
        /// Looks for text of the course that changed since it was translated into one of its
        /// translation languages.
        /// </summary>
        public void CheckForUpdates()
        {
            var project = Project;
            var targets = project?.IsMultiLanguageProject == true ? GetTargets(project).Select(target => target.Language).ToList() : new List<ILanguage>();
            hasUpdates = targets.Count > 0
                         && ContainerFactoryBase.Container.Resolve<ITranslationItemProcessor>()
                             .ProcessItems(TranslationTarget.Ai, ContainerFactoryBase.Container.Resolve<ITranslationUnitProvider>(), targets)
                             .Any(unit => targets.Any(language => unit.ShouldBeTranslatedForLanguage(language, unit.SourceCheckSum)));
            Update();
        }

        /// <summary>
        /// What an update would do under the Nova credit gate, without recording a decision.
        /// </summary>
        public async Task<UpdateTranslationsNovaCreditState> GetNovaCreditStateAsync()
        {
            var result = await ContainerFactoryBase.Container.Resolve<INovaCreditStatusGate>().PeekAsync().ConfigureAwait(false);
            return result.Decision switch
            {
                NovaCreditGateDecision.Blocked => UpdateTranslationsNovaCreditState.Blocked,
                NovaCreditGateDecision.Proceed or NovaCreditGateDecision.ProceedWithNotice
                    when result.BillingDecision is { WasFetched: true, CreditSystem: LocalizationCreditSystem.Credits } => UpdateTranslationsNovaCreditState.SpendsNovaCredits,
                _ => UpdateTranslationsNovaCreditState.None
            };
        }

        protected override void OnExecute(params object[] values)
        {
            var project = Project;
            var container = ContainerFactoryBase.Container;
            var joinableTaskFactory = container.Resolve<JoinableTaskFactory>();

            var gateResult = joinableTaskFactory.Run(() => container.Resolve<INovaCreditStatusGate>().EvaluateAsync());
            if (gateResult.Decision == NovaCreditGateDecision.Blocked)
            {
                MessageBoxEx.ShowWarning(Zaldaren.Design.Properties.Resources.LocalizationNovaCreditsAddToContinue);
                return;
            }

            var settings = new CourseUpdatesDialog(new CourseUpdatesDialogViewModel(new List<ThreeSixtyModel.TranslationGlossary>(), CreateSettings(project)))
                .ShowDialog(MainForm.Handle);
            if (settings == null)
            {
                return;
            }

            var eventData = StorylineCourseTranslator.BuildTranslationEventData(StorylineCourseTranslator.AnalyticsTypeOneClickUpdate, settings, project);

            TranslationResults results;
            try
            {
                results = joinableTaskFactory.Run(
                    (progress, token) => RibbonTranslateCourseCommand.TranslateAsync(project, settings, progress, token),
                    () => new TranslationProgress(),
                    MainForm.Handle,
                    Resources.UpdateTranslations);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            StorylineCourseTranslator.ProcessResults(results, project, settings.Targets.Count(), eventData, MainForm,
                updateOnly: true, joinableTaskFactory, settings.GlossaryMeta);
            CheckForUpdates();
        }

        /// <summary>
        /// The settings of the course's last translation: its primary language to each of its other
        /// languages with that language's formality, and its glossary.
        /// </summary>
        internal static CourseTranslationSettings CreateSettings(IProject project)
        {
            return new CourseTranslationSettings
            {
                Source = project.Languages.PrimaryLanguage,
                Targets = GetTargets(project).ToList(),
                IncludeMedia = Features.LocalizationVideoTranslation.IsAvailable(),
                UpdateOnly = true,
                GlossaryMeta = project.GlossaryMeta,
            };
        }

        private static IEnumerable<TranslationTargetInfo> GetTargets(IProject project)
        {
            var primaryLanguage = project.Languages.PrimaryLanguage;
            return project.Languages
                .Where(language => !Equals(language, primaryLanguage))
                .Select(language => new TranslationTargetInfo { Language = language, Formality = language.Formality });
        }
    }
}
