using Autofac;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Design.Video.Analytics;
using Zaldaren.Ioc;

namespace Zaldaren.Design;

/// <summary>
/// The design part's services: the program's command list, the variable validator and the video
/// analytics tracker and the video publisher, each put in its <see cref="Instances"/> slot when the container is built,
/// the theme library as <see cref="ThemesProvider.Current"/>,
/// the undo manager of the current project for what records undoable changes, the registry of the
/// program's commands, the translation export's outline levels and ids, the project's translation
/// units, the missing fonts dialog, the captions bulk export, the preview view with its responsive
/// preview and its preview frame, the publish dialog's out-of-credits gate, the Reach 360 publishing services and the
/// paste handler of an SVG picture.
/// </summary>
public sealed class Module : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterAutoActivatingSingleton<CommandList>(e => Instances.CommandList = e.Instance);
        builder.RegisterAutoActivatingSingleton<VariableValidator>(e => Instances.VariableValidator = e.Instance);
        builder.RegisterAutoActivatingSingleton<VideoAnalyticsTracker>(e => Instances.VideoAnalyticsTracker = e.Instance);
        builder.RegisterAutoActivatingSingleton<Themes>(e => ThemesProvider.Current = e.Instance);
        // The player objects of every published video (a video shape's and a 360° marker's).
        builder.RegisterAutoActivatingSingleton<Video.Publish.BwVideoPublisher>(e => Instances.VideoPublisher = e.Instance);
        // The painter of a video shape's controls (its layer sizes and hit-tests by them): the
        // video's own player theme, else the project's.
        builder.Register(_ => new Shapes.Controls.VideoRendering.RoutingVideoControlsPainterFactory(
                new Video.ControlStyling.VideoPlayerColorGenerator(new Video.ControlStyling.IndividualVideoPlayerThemePicker(new Video.ControlStyling.ProjectVideoPlayerThemePicker())),
                new StockMedia.SvgIconRenderer(new StockMedia.SvgPathCoordinatesNormalizer())))
            .SingleInstance().AutoActivate().OnActivated(e => Instances.VideoControlsPainterFactory = e.Instance);

        // The publish cache the projects share (Project's static constructor resolves it, Project.PlayerCache
        // waits for it): kept for the whole process, sized as the storyboard's thumbnail cache.
        builder.Register(_ => new PlayerCache(new Zaldaren.Caching.BackingStoreImplementations.NullBackingStore(), 500, 10, 60)).As<Zaldaren.Player.IPlayerCache>().SingleInstance().ExternallyOwned();

        builder.RegisterType<Internal.UndoManagerProvider>().As<Zaldaren.Undo.IUndoManagerProvider>().SingleInstance();
        builder.RegisterType<CommandRegistry>().As<ICommandRegistry>().SingleInstance();
        // The Options dialog's general tab reads these two settings.
        builder.RegisterType<GpuAccelerationSetting>().AsSelf().SingleInstance();
        builder.RegisterType<CefAccessibilitySetting>().As<ICefAccessibilitySetting>().SingleInstance();
        // The start page's content (its constructor resolves it) and what that content takes.
        builder.RegisterType<SubscriptionStartPageContent>().As<Zaldaren.Windows.Forms.IStartPageContent>().SingleInstance();
        builder.RegisterType<SystemNetworkInterface>().As<INetworkInterface>().SingleInstance();
        builder.RegisterType<Zaldaren.Windows.Forms.UnZipToTemporaryDirectoryOperation>().As<Zaldaren.Windows.Forms.IUnzipOperation>().SingleInstance();
        builder.RegisterType<Zaldaren.Doubles.IO.PathWrapper>().As<Zaldaren.Doubles.IO.IPath>().SingleInstance();
        builder.RegisterType<AccessibilityChecker.PotentialIssuesProvider>().As<AccessibilityChecker.IGetPotentialIssues>().SingleInstance();
        builder.RegisterType<Internal.TranslationPropertiesHelper>().As<Zaldaren.Globalization.ITranslationPropertiesHelper>().SingleInstance();
        // The current project's translation units, as the translators, exporters and the publish's source upload read them.
        builder.RegisterType<TranslationUnitProvider>().As<Zaldaren.Globalization.ITranslationUnitProvider>().SingleInstance();
        builder.RegisterType<UI.MissingFontsDialogPresenter>().As<UI.IMissingFontsDialogPresenter>().SingleInstance();
        builder.RegisterType<ClosedCaptions.Export.ClosedCaptionsExportTargetProvider>().As<ClosedCaptions.Export.IClosedCaptionsExportTargetProvider>().SingleInstance();
        builder.RegisterType<ClosedCaptions.Export.ClosedCaptionsExportFileNameProvider>().As<ClosedCaptions.Export.IClosedCaptionsExportFileNameProvider>().SingleInstance();
        builder.RegisterType<ClosedCaptions.Export.ClosedCaptionsBulkExportService>().As<ClosedCaptions.Export.IClosedCaptionsBulkExportService>().SingleInstance();
        builder.RegisterType<Shapes.SvgPasteHandler>().As<IPasteHandler>().SingleInstance();
        builder.RegisterType<Ai.AiConnectionHelper>().As<Ai.IAiConnectionHelper>().SingleInstance();
        // The publish dialog's out-of-credits gate (the program's publish targets take it) and what it takes.
        builder.RegisterType<Localization.Internal.OutOfCreditsPublishGate>().As<Localization.IOutOfCreditsPublishGate>().SingleInstance();
        builder.RegisterType<Localization.Internal.SuperAdminProvider>().As<Localization.Internal.ISuperAdminProvider>().SingleInstance();
        builder.RegisterType<Localization.Internal.OutOfCreditsAnalyticsReporter>().As<Localization.Internal.IOutOfCreditsAnalyticsReporter>().SingleInstance();

        // The preview: the main window's preview view, the responsive preview it drives (also the
        // preview commands' Instances.ResponsivePreview) and a browser control for each preview run.
        builder.RegisterType<UI.PreviewView>().As<UI.IPreviewView>().SingleInstance();
        builder.RegisterType<UI.ResponsivePreviewControl>();
        builder.RegisterType<PreviewModel.PreviewFrame>().As<PreviewModel.IPreviewFrame>();
        builder.Register(context =>
            {
                var scope = context.Resolve<IComponentContext>();
                return new PreviewModel.ResponsivePreview((host, device) => scope.Resolve<PreviewModel.IPreviewFrame>(TypedParameter.From(host), TypedParameter.From(device)));
            })
            .As<PreviewModel.IResponsivePreview>()
            .SingleInstance()
            .OnActivated(e => Instances.ResponsivePreview = e.Instance);

        // Review 360: its items and stacks (the stacks poller and change-request import take it).
        builder.RegisterType<Publish.ThreeSixty.Model.ReviewStacks>().AsSelf().SingleInstance();
        builder.RegisterType<Publish.ThreeSixty.Model.Review>().As<Publish.ThreeSixty.Model.IReview>().SingleInstance();
        // The background jobs and the bulk operations (AI alt text over many images, the accessibility checker's fixes).
        builder.RegisterType<BackgroundJobs.BackgroundJobManager>().As<Zaldaren.BackgroundJobs.IBackgroundJobManager>().SingleInstance();
        builder.RegisterType<BulkOperation.BulkOperationDialogService>().As<BulkOperation.Contracts.IBulkOperationDialogService>().SingleInstance();
        builder.RegisterType<BulkOperation.BulkOperationManager>().As<BulkOperation.Contracts.IBulkOperationManager>().SingleInstance();
        builder.RegisterType<BulkOperation.BulkOperationHelper>().As<BulkOperation.Contracts.IBulkOperationHelper>().SingleInstance();
        builder.RegisterType<Ai.AiAutoGeneration.AiAutoGenSettings>().As<Ai.AiAutoGeneration.IAiAutoGenSettings>().SingleInstance();

        // The workspace's named settings; the current project's translation settings and player language.
        builder.RegisterType<Internal.WorkspaceFileSettings>().As<Zaldaren.Model.IWorkspace>().SingleInstance();
        builder.Register(_ => (Zaldaren.Globalization.IGlobalizationProjectSettings)ProjectFile.Current.Project).ExternallyOwned();
        builder.RegisterType<Internal.ProjectPlayerDataProviderService>().As<IPlayerDataProvider>().SingleInstance();
        builder.RegisterType<Internal.GlobalizationPlayerLanguageProvider>().As<Zaldaren.Globalization.Internal.IGlobalizationPlayerLanguageProvider>().SingleInstance();

        // The accessibility checker's one list view model: the main window's list and the status bar's
        // command share it (on the thread that builds the container).
        builder.Register(_ => new ErrorList.ViewModel.AccessibilityIssueListViewModel(System.Windows.Threading.Dispatcher.CurrentDispatcher)).SingleInstance();
        // The clipboard as the paste commands and the ribbon read it: one coordinator over its snapshots,
        // which tells the commands when the clipboard changes.
        builder.RegisterType<Clipboard.ClipboardFormatsProvider>().As<Clipboard.IClipboardFormatsProvider>().SingleInstance();
        builder.RegisterType<Clipboard.ClipboardFormatRegistry>().As<Clipboard.IClipboardFormatRegistry>().SingleInstance();
        builder.RegisterType<Clipboard.ClipboardAccess>().As<Clipboard.IClipboardDataObjectProvider>().SingleInstance();
        builder.RegisterType<Clipboard.ClipboardSnapshotFactory>().AsSelf().SingleInstance();
        builder.Register(context => new Clipboard.ClipboardCoordinator(context.Resolve<Clipboard.ClipboardSnapshotFactory>(),
                context.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>(), Command.NotifyClipboardChanged))
            .SingleInstance();
        builder.RegisterType<SlideSelection>().As<Zaldaren.Model.ISelection<ISlide>>().SingleInstance();
        builder.RegisterType<Ai.Captions.AiCaptionGeneratorManager>().As<Ai.Captions.IAiCaptionGeneratorManager>().SingleInstance();
        builder.RegisterType<LocalizationDemoFileProvider>().As<Zaldaren.Configuration.ILocalizationDemoFileProvider>().SingleInstance();
        // The translations: the languages menu, the credit gate (with its analytics) and the narration gate.
        builder.RegisterType<Localization.LanguagesMenuModel>().AsSelf().SingleInstance();
        builder.RegisterType<Localization.NovaCredits.NovaCreditGateAnalyticsReporter>().As<Localization.NovaCredits.INovaCreditGateAnalyticsReporter>().SingleInstance();
        builder.RegisterType<Localization.NovaCredits.NovaCreditStatusGate>().As<Localization.NovaCredits.INovaCreditStatusGate>().SingleInstance();
        builder.RegisterType<Localization.Narration.NarrationGenerationGate>().As<Localization.Narration.INarrationGenerationGate>().SingleInstance();
        // The variables dialog, one per opening (its caller disposes it).
        builder.RegisterType<Triggers.UI.VariablesForm>().As<Triggers.UI.IVariablesView>().ExternallyOwned();

        builder.RegisterModule<Publish.ReachThreeSixty.Module>();
    }
}
