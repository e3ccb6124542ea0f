using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ElbeLia.Localization;
using Microsoft.VisualStudio.Threading;
using Zaldaren.BackgroundJobs;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization.NovaCredits;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Globalization;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Threading;
using Zaldaren.Translation;
using Zaldaren.Wpf;
using ThreeSixtyModel = Zaldaren.ThreeSixty.Model;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Translates the course with the translation service: the translate dialog picks the source and
    /// target languages and the formality behind the Nova credit gate, the course translator sends
    /// the course's text (and media) and applies what comes back, and the results dialog reports it.
    /// The command is there only with the localization feature of the subscription.
    /// </summary>
    public sealed class RibbonTranslateCourseCommand : BaseCommand
    {
        internal RibbonTranslateCourseCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Globe);
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.HistoryChanged;
        }

        public override string Text => Resources.RibbonTranslateCourseCommandText;

        public override string ToolTipTitle => Resources.RibbonTranslateCourseCommandText;

        protected override void OnUpdate()
        {
            Visible = Features.Localization.IsAvailable();
            Enabled = Visible && Project != null;
        }

        protected override void OnExecute(params object[] values)
        {
            var project = Project;
            var container = ContainerFactoryBase.Container;
            var joinableTaskFactory = container.Resolve<JoinableTaskFactory>();
            var languageMap = joinableTaskFactory.Run(() => container.Resolve<ITranslationLanguageMapFactory>().GetTranslationLanguageMapAsync());
            var novaCreditGate = container.Resolve<INovaCreditStatusGate>();

            // The session observable replays the latest session on subscribe.
            ThreeSixtyModel.ISession session = null;
            using (container.Resolve<IObservable<ThreeSixtyModel.ISession>>().Subscribe(current => session = current))
            {
            }

            var baseEventData = new Dictionary<string, object> { { "project-id", project.Guid } };

            // No glossaries are listed and no credit limit is set here (-1); the credit gate decides.
            var dialog = new TranslateCourseDialog(project.Languages, languageMap, new ProjectCaptionCountProvider(project),
                -1,
                joinableTaskFactory.RunAsync(() => novaCreditGate.EvaluateAsync()),
                null,
                joinableTaskFactory,
                container.Resolve<IStandardAnalytics>(),
                session,
                container.Resolve<ILocalizationTestOverrideRegistry>(),
                container.Resolve<ISettingPersistence>(),
                baseEventData,
                new List<ThreeSixtyModel.TranslationGlossary>(),
                project.GlossaryMeta,
                () => { });

            var settings = dialog.ShowDialog(MainForm.Handle);
            if (settings == null)
            {
                return;
            }

            var eventData = StorylineCourseTranslator.BuildTranslationEventData(StorylineCourseTranslator.AnalyticsTypeOneClickCourse, settings, project);

            TranslationResults results;
            try
            {
                results = joinableTaskFactory.Run(
                    (progress, token) => TranslateAsync(project, settings, progress, token),
                    () => new TranslationProgress(),
                    MainForm.Handle,
                    Resources.TranslatingCourse);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            StorylineCourseTranslator.ProcessResults(results, project, settings.Targets.Count(), eventData, MainForm,
                updateOnly: false, joinableTaskFactory, settings.GlossaryMeta);
        }

        /// <summary>
        /// Translates the project as the settings ask, through the course translator made from the
        /// program's services.
        /// </summary>
        internal static Task<TranslationResults> TranslateAsync(IProject project, CourseTranslationSettings settings,
            IProgress<ThreadedWaitDialogProgressData> progress, CancellationToken token)
        {
            var container = ContainerFactoryBase.Container;
            var translator = new StorylineCourseTranslator(project,
                settings,
                container.Resolve<IBackgroundJobManager>(),
                container.Resolve<ITranslationActivity>(),
                container.Resolve<IAiCaptionGeneratorManager>(),
                container.Resolve<IBulkOperationManager>(),
                container.Resolve<ITranslationItemProcessor>(),
                container.Resolve<ITranslationUnitProvider>(),
                container.Resolve<ThreeSixtyModel.ITranslator>(),
                container.Resolve<IProductInformationBase>(),
                container.Resolve<IBackfillSourceContentUploader>(),
                container.Resolve<JoinableTaskFactory>());

            var progressData = new ThreadedWaitDialogProgressData { WaitMessage = Resources.TranslatingCourse, IsCancelable = true };
            return translator.TranslateAsync(progressData, progress, token);
        }
    }
}
