/*
 * Builds the program's Autofac registrations. Load first adds the registrations of several other
 * modules, then registers the services for deployment, sign-in, the main window, team slides,
 * translation, font usage, cloud projects, screen recording, AI features and the authoring agent.
 * Several registrations also copy a resolved instance into a static field, through activation or
 * build callbacks, so code that does not use the container can still reach it. Lifetimes differ by
 * registration: many are single instances, some give a new object on each resolve, and a few hand
 * out objects the container never disposes. The settings dialog and its sections are registered
 * only when feature checks pass while Load runs.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Ioc;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Document;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Remoting.Client.Internal;
using Zaldaren.Wpf;
using Command = Zaldaren.Design.Commands.Command;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Publishing;
using ElbeLia.Ai;
using ElbeLia.Ai.AltText;
using ElbeLia.Ai.AltText.Services;
using ElbeLia.Ai.Avatars;
using ElbeLia.Ai.ContentGeneration;
using ElbeLia.Ai.Images;
using ElbeLia.Ai.QuizMagicImport.Services;
using ElbeLia.Ai.Unwatermark;
using ElbeLia.Ai.Images.ViewModel;
using ElbeLia.Ai.SidePanel;
using ElbeLia.Accessibility;
using ElbeLia.Forms;
using ElbeLia.Import.Common;
using ElbeLia.Localization;
using ElbeLia.Publish;
using ElbeLia.ReviewComments;
using ElbeLia.Review;
using ElbeLia.TeamSlides;
using StreamJsonRpc;
using ElbeLia.SelectedItems;
using ElbeLia.FontUsage;
using ElbeLia.CloudManager;
using ElbeLia.Deployment;
using ElbeLia.Engagement;
using ElbeLia.Internal;
using ElbeLia.Internal.Moniker;
using ElbeLia.Internal.SignIn;
using ElbeLia.SlideNumbers;
using ElbeLia.Slides;
using ElbeLia.Triggers;
using ElbeLia.Storyboard;
using ElbeLia.Subscription;
using ElbeLia.Agent;
using ElbeLia.Agent.Hosting;
using ElbeLia.Agent.Mcp;
using ElbeLia.Agent.Mcp.Tools;
using ElbeLia.Agent.Transport;
using ElbeLia.AI;
using ElbeLia.AI.Chat;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.Images;
using ElbeLia.ScreenRecorder2;
using ElbeLia.Timeline;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using ElbeLia.Ai.Avatars.View;

namespace ElbeLia
{
    /// <summary>
    /// Autofac module whose only work is in Load; Autofac calls Load with the builder that this
    /// module is registered into.
    /// </summary>
    internal sealed class Module : Autofac.Module
    {
        /// <summary>
        /// Name looked up with Command.GetCommand each time the slide layer controller builds a
        /// SlideLayerManager, so every manager gets that command.
        /// </summary>
        const string TimeManagerPropertiesCommandName = "TimeManagerProperties";

        /// <summary>
        /// True only when a main form exists and one of its ribbon tabs has an
        /// EditingContextReference equal to the upper-cased context. For example "picture" matches
        /// a tab holding "PICTURE". With no current main form the null-conditional gives null, and
        /// null == true is false, so the method returns false rather than throwing.
        /// </summary>
        internal static bool IsEditingContextTabLoaded(string context) =>
            Zaldaren.Windows.Forms.Forms.MainFormBase.Current?.Ribbon.Tabs.Cast<Zaldaren.Ribbon.Controls.RibbonTab>().Any(tab => tab.EditingContextReference == context.ToUpper()) == true;

        /// <summary>
        /// Adds every registration to the builder; nothing is created here except the few instances
        /// built directly for RegisterInstance.
        /// </summary>
        protected override void Load(Autofac.ContainerBuilder builder)
        {
            base.Load(builder);

            // The nested modules' registrations join this builder's, so their services can be
            // injected into the types registered below.
            builder.RegisterModule(new CopyConstructorRegistrationModule());
            builder.RegisterModule(new Zaldaren.ThreeSixty.Model.Module());
            builder.RegisterModule(new Zaldaren.ThreeSixty.Common.Module());
            builder.RegisterModule(new Zaldaren.ThreeSixty.Common.StorylineModule());
            builder.RegisterModule(new Zaldaren.ThreeSixty.Design.Module());
            builder.RegisterModule(new ElbeLia.Accessibility.Checkers.AccessibilityModule());

            // Static lambda, so nothing is captured. This desktop host is not bundled with the 360 app.
            builder.Register(static _ => new Zaldaren.ThreeSixty.Model.InstallerService.InstallerServiceConfiguration(isBundledWithThreeSixtyApp: false)).As<Zaldaren.ThreeSixty.Model.InstallerService.IInstallerServiceConfiguration>().SingleInstance();
            // 041's installer process starts the installer service through it.
            builder.RegisterType<Zaldaren.Doubles.Diagnostics.ProcessFactory>().AsImplementedInterfaces().SingleInstance();

            // AsImplementedInterfaces exposes the class under every interface it implements, with
            // one shared instance for all of them because of SingleInstance.
            builder.RegisterType<Internal.StorylineDesktopServiceConfiguration>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // JSON-RPC configuration factory for the desktop service connection, shared across the
            // program.
            builder.RegisterType<Zaldaren.ThreeSixty.Common.Service.StorylineJsonRpcConfigurationFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The deployment group from here to StorylineDeploymentSettings: product factory,
            // install arguments, installer resolver, install prompt conditions, self update,
            // update snoozing and settings, each a single shared instance under its interfaces.
            builder.RegisterType<Deployment.StorylineAppProductFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.Toast.ToasterService>()
                .As<Zaldaren.Toast.IToasterService>()
                .SingleInstance();

            builder.RegisterType<Deployment.StorylineAppProductInstallationArguments>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Deployment.StorylineAppProductInstallerResolver>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Deployment.StorylineAppPromptForProductInstallationConditions>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Deployment.StorylineSelfUpdate>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Deployment.StorylineSnoozeProductUpdates>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Deployment.StorylineDeploymentSettings>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Single shared instance under every interface the class implements.
            builder.RegisterType<StorylineInstances>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // AsSelf only, so it can be resolved by its concrete type and by no interface.
            builder.RegisterType<WatchdogOrchestrator>().AsSelf().SingleInstance();
            // The watchdog client starts 023's watchdog beside the program; disposing it tells the
            // watchdog to shut down.
            builder.RegisterType<Zaldaren.WatchdogClient.WatchdogClient>().As<Zaldaren.WatchdogClient.IWatchdogClient>().SingleInstance();

            // The command line's operations, which Main picks with the parser.
            builder.RegisterType<Zaldaren.Internal.CommandLineParser>().As<Zaldaren.ICommandLineParser>().SingleInstance();
            // These three command line operations have no lifetime set, so every resolve gives a
            // new instance, and each is reachable only by its concrete type.
            builder.RegisterType<CommandLineImport>().AsSelf();
            builder.RegisterType<CommandLineActivate>().AsSelf();
            builder.RegisterType<CommandLineDeactivate>().AsSelf();

            // 007's observables of the desktop service's state poll with timers and read its JSON.
            builder.RegisterType<Zaldaren.TimerFactory>().AsImplementedInterfaces();
            // One serializer shared by all consumers of ISerializer.
            builder.RegisterType<Zaldaren.IO.RubyCaseJsonConvertSerializer>().As<Zaldaren.IO.ISerializer>().SingleInstance();

            // The program's help and web content, also for the parts that read it statically.
            builder.RegisterAutoActivatingSingleton<InProductContent>(args => Zaldaren.Instances.InProductContent = args.Instance);

            // The analytics the parts read statically: the older interface and this session's counters
            // (tracked when the container, and with it the session, ends).
            builder.RegisterBuildCallback(scope => Zaldaren.Instances.Analytics = scope.Resolve<Zaldaren.Model.ILegacyAnalytics>());
            // The session's counters are created when the container is built and its instance is
            // stored in a static through the callback.
            builder.RegisterAutoActivatingSingleton<Zaldaren.Analytics.AnalyticsSession>(args => Zaldaren.Instances.AnalyticsSession = args.Instance);

            // The main window's: the ribbon's contextual tab for the selected shape (a context counts once
            // the window's ribbon has a tab for it; a tab holds its context upper-cased) and the recording shortcuts.
            builder.Register(_ => new RibbonEditingContextRules(IsEditingContextTabLoaded)).SingleInstance();
            // Registered as itself and as its interfaces; both ways resolve the same single
            // instance.
            builder.RegisterType<ElbeLia.Capture.Settings.KeyboardShortcutSettings>().AsSelf().AsImplementedInterfaces().SingleInstance();
            // The accessibility checker's list in the window's bottom panel.
            builder.RegisterType<Zaldaren.Design.ErrorList.View.AccessibilityIssueListView>().As<Zaldaren.Design.AccessibilityChecker.IAccessibilityIssueListView>().SingleInstance();
            // Bug report helper, shared through IReportABugHelper.
            builder.RegisterType<ElbeLia.Internal.ReportABugHelper>().As<IReportABugHelper>().SingleInstance();
            // The log export of the Help tab: the same diagnostics zip as the 360 app's.
            builder.RegisterType<Zaldaren.ThreeSixty.App.ViewModel.Internal.DiagnosticLogExporter>().As<Zaldaren.Diagnostics.IDiagnosticLogExporter>().SingleInstance();
            // The PowerPoint version provider and the file version info factory are single shared
            // instances under their interfaces.
            builder.RegisterType<Zaldaren.ThreeSixty.App.ViewModel.Internal.PowerPointVersionProvider>().As<Zaldaren.ThreeSixty.App.ViewModel.Internal.IPowerPointVersionProvider>().SingleInstance();
            builder.RegisterType<Zaldaren.Doubles.Diagnostics.FileVersionInfoFactory>().As<Zaldaren.Doubles.Diagnostics.IFileVersionInfoFactory>().SingleInstance();

            // Storyline Labs: the status bar's list and the ribbon's dialog, a new one each time they open.
            builder.RegisterType<ElbeLia.StorylineLabs.EarlyAccessFeatureProvider>().As<ElbeLia.StorylineLabs.IEarlyAccessFeatureProvider>().SingleInstance();
            builder.RegisterType<ElbeLia.StorylineLabs.StorylineLabsDialogService>().As<ElbeLia.StorylineLabs.IStorylineLabsDialogService>().SingleInstance();
            // No lifetime is set for the list view, the dialog and their view models, so each
            // resolve builds a new one, reachable only by concrete type.
            builder.RegisterType<ElbeLia.StorylineLabs.ViewModel.StorylineLabsListViewModel>();
            builder.RegisterType<ElbeLia.StorylineLabs.View.StorylineLabsListView>();
            builder.RegisterType<Zaldaren.Design.UI.StorylineLabs.EditStorylineLabsFeaturesViewModel>();
            builder.RegisterType<Zaldaren.Design.UI.StorylineLabs.EditStorylineLabsFeaturesView>();

            // One project navigator shared through IProjectNavigator.
            builder.RegisterType<Zaldaren.Design.ProjectNavigator>().As<Zaldaren.Design.IProjectNavigator>().SingleInstance();

            // Theme packages come from StoryThemePackageFactory for every consumer of
            // IThemePackageFactory.
            builder.RegisterType<StoryThemePackageFactory>().As<Zaldaren.Design.IThemePackageFactory>().SingleInstance();

            // The one class factory instance is assigned to two separate static fields, so the
            // timeline model and the design code read the same object.
            builder.RegisterAutoActivatingSingleton<exClassFactory>(args => {
                Zaldaren.Timeline.Model.Instances.ClassFactory = args.Instance;
                Zaldaren.Design.Instances.ClassFactory = args.Instance;
            });

            // The sign-in group from here to StorylineSignInLauncher: the state file protector and
            // persister, cold start code exchanger, HTTP POST listener factory and callback
            // strategy selector, each one shared instance under its interfaces.
            builder.RegisterType<OidcSignInStateFileProtector>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<OidcSignInStatePersister>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<OidcColdStartCodeExchanger>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.ThreeSixty.App.ViewModel.Internal.HttpPostListenerFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<StorylineOidcCallbackStrategySelector>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The custom URL scheme's callback, which a second instance hands this one.
            builder.RegisterType<Zaldaren.OidcData>().As<Zaldaren.IOidcData>().SingleInstance();

            // Listener for the custom URL scheme callback, shared under its interfaces.
            builder.RegisterType<StorylineOidcCustomUrlSchemeListener>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // PreserveExistingDefaults keeps any earlier registration of the same interfaces as
            // the default; this loopback listener is then added to their collections and is the
            // default only where nothing was registered before.
            builder.RegisterType<StorylineOidcLoopbackListener>()
                .AsImplementedInterfaces()
                .PreserveExistingDefaults()
                .SingleInstance();

            // Sign-in service and main window activator, each shared under its interfaces.
            builder.RegisterType<StorylineOidcSignInService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<StorylineMainWindowActivator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Also registered as itself, so callers may resolve the concrete launcher and get the
            // same instance as through its interfaces.
            builder.RegisterType<StorylineSignInLauncher>()
                .AsImplementedInterfaces()
                .AsSelf()
                .SingleInstance();

            // Link dispatcher under its interfaces; the cloud link resolver and action factory
            // below are reachable only by concrete type.
            builder.RegisterType<StorylineLinkDispatcher>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<StorylineCloudLinkResolver>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<StorylineCloudLinkActionFactory>()
                .AsSelf()
                .SingleInstance();

            // AutoActivate creates the instance when the container is built, even if nothing
            // resolves it.
            builder.RegisterType<SharedLabsService>()
                .AsImplementedInterfaces()
                .SingleInstance()
                .AutoActivate();

            // Error context helper, shared under every interface it implements.
            builder.RegisterType<ErrorContextSourceHelper>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Registered as itself only; AutoActivate builds it with the container so it starts
            // observing without being asked for.
            builder.RegisterType<SlideProgressObserver>().SingleInstance()
                .AutoActivate();

            // There is no SingleInstance here, so the lambda runs on every resolve and returns
            // whatever ProjectFile.TimelineService holds at that moment. ExternallyOwned stops the
            // container from disposing it.
            // The one timeline model of the program, which the slide view's timeline and the
            // registration below read from ProjectFile.
            builder.RegisterAutoActivatingSingleton<Zaldaren.Timeline.Model.TimelineService>(args => ProjectFile.TimelineService = args.Instance);
            builder.Register(_ => ProjectFile.TimelineService)
                .As<Zaldaren.Timeline.Model.ITimelineService>()
                .ExternallyOwned();

            // Built with the container so it is active from the start; self-only registration.
            builder.RegisterType<Zaldaren.Design.UI.TimelineServiceSelectionObserver>().SingleInstance()
                .AutoActivate();

            // Single selection service; the slide layer controller below gets this same instance.
            builder.RegisterType<Zaldaren.Design.UI.SlideLayers.SlideSelectionService>()
                .SingleInstance().As<Zaldaren.Design.UI.SlideLayers.ISlideSelectionService>();

            // Single layer selection, handed to every SlideLayerManager that the controller
            // creates.
            builder.RegisterType<Zaldaren.Design.UI.SlideLayers.SlideLayerSelection>()
                .SingleInstance().As<Zaldaren.Design.UI.SlideLayers.ISlideLayerSelection>();

            // Clipboard wrapper and the slide layers clipboard, each a shared instance under its
            // interfaces.
            builder.RegisterType<Zaldaren.Windows.Forms.ClipboardEx>().SingleInstance().AsImplementedInterfaces();

            builder.RegisterType<Zaldaren.Design.UI.SlideLayers.SlideLayersClipboard>().SingleInstance().AsImplementedInterfaces();

            // No lifetime is set, so the lambda runs on every resolve and returns whatever the
            // static holds at that moment; ExternallyOwned keeps the container from disposing it.
            builder.Register(_ => Zaldaren.Windows.Forms.Instances.UserInterfaceCommands)
                .As<Zaldaren.Windows.Forms.Commands.IUserInterfaceCommands>()
                .ExternallyOwned();

            // The static provider becomes a single instance under both interfaces; without
            // ExternallyOwned the container disposes it at its end if it is disposable.
            builder.Register(_ => ProjectProvider.Instance)
                .SingleInstance()
                .As<IProjectProvider>()
                .As<IErrorContextSource>();

            // The existing static context is handed out as is and never disposed by the container.
            builder.RegisterInstance(FormatterContext.Instance).As<IUserInterfaceContext>().ExternallyOwned();

            // Shared under its interfaces and built when the container is built.
            builder.RegisterType<IncludedSlides>().SingleInstance().AsImplementedInterfaces().AutoActivate();

            // Team slides saver and project save operation, each a single instance under its
            // interfaces.
            builder.RegisterType<TeamSlidesProjectSaver>()
                .SingleInstance()
                .AsImplementedInterfaces();

            builder.RegisterType<ProjectSaveOperation>()
                .SingleInstance()
                .AsImplementedInterfaces();

            // Publish targets factory by concrete type only; the backfill uploader is shared
            // through its interface.
            builder.RegisterType<ElbeLia.Publish.ExPublishTargetsFactory>().SingleInstance();
            builder.RegisterType<ElbeLia.Publish.BackfillSourceContentUploader>().As<IBackfillSourceContentUploader>().SingleInstance();

            // All three wrappers are registered under the same interface both unkeyed and keyed.
            // Keys "storyView", "slideView" and "questionBank" select one; an unkeyed resolve gets
            // the last registered (the question bank one); IEnumerable gets all three. The getter
            // runs each time the wrapper asks for its control, so a null main form simply yields
            // null.
            builder.Register(_ => new SlideListControlWrapper(() => ((exMainForm)Command.MainForm)?.StoryBoard))
                .As<TeamSlides.ISlideListControlWrapper>().SingleInstance().ExternallyOwned().Keyed<TeamSlides.ISlideListControlWrapper>("storyView");

            // Same shape as the story view wrapper, but the getter follows the slide view's scene
            // view, and any null along the chain gives null.
            builder.Register(_ => new SlideListControlWrapper(() => ((exMainForm)Command.MainForm)?.ExSlideView?.SceneView))
                .As<TeamSlides.ISlideListControlWrapper>().SingleInstance().ExternallyOwned().Keyed<TeamSlides.ISlideListControlWrapper>("slideView");

            // Question bank wrapper, externally owned so the container never disposes it.
            builder.Register(_ => new QuestionBankGridWrapper())
                .As<TeamSlides.ISlideListControlWrapper>().SingleInstance().ExternallyOwned().Keyed<TeamSlides.ISlideListControlWrapper>("questionBank");

            // The factory is a single instance; the cache below is made by calling its CreateCache
            // once.
            builder.RegisterType<StoryboardThumbnailCacheFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // CreateCache runs on the first resolve only, because the cache is a single instance.
            builder.Register(context => context.Resolve<IStoryboardThumbnailCacheFactory>().CreateCache())
                .As<IStoryboardThumbnailCache>()
                .SingleInstance();

            // No lifetime is set, so each resolve gives a new processor, by concrete type or any
            // interface.
            builder.RegisterType<Zaldaren.Globalization.TranslationItemProcessor>()
                .AsSelf()
                .AsImplementedInterfaces();

            // The context passed to a registration lambda must not be kept after the lambda
            // returns, so a lasting IComponentContext is resolved and captured for the per-slide
            // factory.
            builder.Register(context => {
                var c = context.Resolve<IComponentContext>();
                // Each SlideLayerManager is built on demand with the slide, the shared layer
                // selection, the command found by TimeManagerPropertiesCommandName and the undo
                // manager. ResolveOptional gives null when no undo manager provider is registered,
                // and then the manager receives a null undo manager.
                return new SlideLayerController(c.Resolve<ISlideSelectionService>(),
                    slide => new SlideLayerManager(slide, c.Resolve<ISlideLayerSelection>(), Command.GetCommand(TimeManagerPropertiesCommandName), c.ResolveOptional<Zaldaren.Undo.IUndoManagerProvider>()?.UndoManager));
            }).As<ISlideLayerController>().SingleInstance();

            // New publisher on each resolve, by concrete type or by its interfaces.
            builder.RegisterType<TeamSlidesPublisher>().AsSelf().AsImplementedInterfaces();
            builder.RegisterType<IncludedSlideMetadataProvider>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<TeamSlidesPackager>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The three team slides operations and the layers panel presenter have no lifetime, so
            // each resolve builds a new one, reachable only by concrete type.
            builder.RegisterType<AddProjectToTeamSlidesOperation>();
            builder.RegisterType<InsertNewTeamSlidesOperation>();
            builder.RegisterType<CreateNewProjectFromTeamSlidesOperation>();
            builder.RegisterType<StorylineSlideLayersPanelPresenter>();

            // New publish operation on each resolve, under its interfaces.
            builder.RegisterType<PublishTeamSlidesOperation>()
                .AsImplementedInterfaces();

            // New instance on each resolve under its interfaces.
            builder.RegisterType<ActuallySelectedComboBoxItem>()
                .AsImplementedInterfaces();

            // The form, its view model and the publish dialog are new on each resolve and
            // externally owned, so the container neither tracks nor disposes them; whoever
            // resolves one must dispose it.
            builder.RegisterType<AddTeamSlidesForm>().AsImplementedInterfaces()
                .ExternallyOwned();
            builder.RegisterType<AddTeamSlidesViewModel>().AsImplementedInterfaces()
                .ExternallyOwned();
            builder.RegisterType<TeamSlidesPublishDialog>().AsImplementedInterfaces()
                .ExternallyOwned();

            // The import and save helpers from here to the template openers are single instances
            // under their interfaces.
            builder.RegisterType<ImportTransactionFactory>().AsImplementedInterfaces()
                .SingleInstance();
            builder.RegisterType<ProjectSaveProgress>().AsImplementedInterfaces()
                .SingleInstance();
            builder.RegisterType<SlideInserter>().AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<TeamSlidesImporterFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<TeamSlidesSerializer>().AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<TeamSlidesSynchronizer>().AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<Zaldaren.Doubles.IO.ZipFileWrapper>().AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<InteractionInsertedHandlerFactory>().AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<AddTeamSlidesResultFactory>().AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<TeamTemplateOpener>().AsImplementedInterfaces()
                .SingleInstance();

            // Two classes share the name TemplateFileOpener in different namespaces, and the full
            // names keep them apart.
            builder.RegisterType<ElbeLia.TeamSlides.TemplateFileOpener>().AsImplementedInterfaces()
                .SingleInstance();
            // The design part's opener, which the team slides one hands the file to.
            builder.RegisterType<Zaldaren.Design.TemplateFileOpener>().AsSelf().SingleInstance();

            // Demo file downloader, shared through its interface.
            builder.RegisterType<LocalizationDemoFileDownloader>()
                .As<ILocalizationDemoFileDownloader>()
                .SingleInstance();

            // One instance serves both interfaces, so the activity and the running check see the
            // same state.
            builder.RegisterType<TranslationActivity>()
                .As<ITranslationActivity>()
                .As<ITranslationRunning>()
                .SingleInstance();

            // Progress tracker and undo gate, each shared through one interface.
            builder.RegisterType<TranslationProgressTracker>()
                .As<ITranslationProgressTracker>()
                .SingleInstance();

            builder.RegisterType<RunningTranslationUndoGate>()
                .As<ITranslationUndoGate>()
                .SingleInstance();

            // These three have no lifetime set, so each resolve gives a new instance.
            builder.RegisterType<ApplicationRestarter>().As<IApplicationRestarter>();
            builder.RegisterType<StorylineFeatureRestartPrompt>().As<IFeatureRestartPrompt>();
            builder.RegisterType<Internal.SlideNumberDescriptionLookupFactory>().As<SlideNumbers.ISlideNumberDescriptionLookupFactory>();

            // Selected slides and scenes providers and their player content and outlines, each a
            // single instance; the content providers and outlines are reachable only by concrete
            // type.
            builder.RegisterType<SelectedSlidesProvider>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SelectedSlidesPlayerContentProvider>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<SelectedSlidesPlayerOutline>().AsSelf().SingleInstance();

            builder.RegisterType<SelectedScenesProvider>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Question bank navigator, shared under its interfaces.
            builder.RegisterType<QuestionBankNavigator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SelectedScenesPlayerContentProvider>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<SelectedScenesPlayerOutline>().AsSelf().SingleInstance();

            // Single view resolved by concrete type.
            builder.RegisterType<Zaldaren.Design.UI.FeatureRestrictions.FeatureRestrictionsView>().AsSelf().SingleInstance();

            // Built by hand because the finder takes a wrapper object created here and the
            // resolved JoinableTaskFactory; it gets its own wrapper instance.
            builder.Register(context => new FontUsageFinder(new Zaldaren.Text.DocumentStateHelperWrapper(), context.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>()))
                .As<IFontUsageFinder>()
                .SingleInstance();

            // The replacer gets a separate wrapper instance from the finder's.
            builder.Register(_ => new FontUsageReplacer(new Zaldaren.Text.DocumentStateHelperWrapper()))
                .As<IFontUsageReplacer>()
                .SingleInstance();

            // Font usage services, each a single instance under its interfaces.
            builder.RegisterType<FontUsageLoadService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // View model builder reachable only by concrete type.
            builder.RegisterType<FontUsageViewModelBuilder>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<FontUsageFontListService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<FontUsageAnalytics>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<FontUsageViewModelFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Default font replace dialog service, shared under its interfaces.
            builder.RegisterType<Zaldaren.Design.UI.DefaultFontReplaceDialogService>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Create runs while Load runs, so the dictionary exists before the container is built
            // and every consumer receives that same dictionary, keyed by string.
            builder.RegisterInstance(new PlayerButtonConfigurationsFactory().Create())
                .As<IReadOnlyDictionary<string, IPlayerButtonConfiguration>>();

            // Provider built now and shared as the one instance.
            builder.RegisterInstance(new PublishCompressionSettingsProvider())
                .As<IPublishCompressionSettingsProvider>();

            // Review comments provider and change requests importer, each a single shared
            // instance.
            builder.RegisterType<ReviewCommentsProvider>().As<IReviewCommentsProvider>().SingleInstance();

            builder.RegisterType<ReviewChangeRequestsImporter>().AsImplementedInterfaces().SingleInstance();

            // Created with the container and reachable only by concrete type.
            builder.RegisterType<ReviewStacksPollingManager>()
                .SingleInstance()
                .AutoActivate();

            // New builder and snapshot service on each resolve, under their interfaces.
            builder.RegisterType<TranslationsJsonBuilder>()
                 .AsImplementedInterfaces();

            builder.RegisterType<TranslationSnapshotService>()
                .AsImplementedInterfaces();

            // Region observable shared under its interfaces.
            builder.RegisterType<SubscriptionRegionObservable>().AsImplementedInterfaces().SingleInstance();
            // Concrete type and ISubscriptionStateProvider resolve to the same tracker.
            builder.RegisterType<SubscriptionStateTracker>().AsSelf().As<Zaldaren.ThreeSixty.Model.ISubscriptionStateProvider>().SingleInstance();

            // Crash detection by concrete type; debugger wrapper through IDebugger.
            builder.RegisterType<CrashDetection>().AsSelf().SingleInstance();
            builder.RegisterType<Zaldaren.Doubles.Diagnostics.DebuggerWrapper>().As<Zaldaren.Doubles.Diagnostics.IDebugger>().SingleInstance();

            // Startup warning reachable only by concrete type.
            builder.RegisterType<LowDiskSpaceStartupWarning>().AsSelf().SingleInstance();

            // Created with the container; self-only registration.
            builder.RegisterType<LogDirectoryCleanupService>()
                .SingleInstance()
                .AutoActivate();

            // Cloud project sync is created at build and reachable by concrete type.
            builder.RegisterType<CloudProjectSync>()
                .SingleInstance()
                .AsSelf()
                .AutoActivate();

            // Availability is shared through ICloudProjectAvailability and built with the
            // container.
            builder.RegisterType<CloudProjectAvailability>()
                .As<ICloudProjectAvailability>()
                .SingleInstance()
                .AutoActivate();

            // The file and title caches are single instances reachable only by concrete type.
            builder.RegisterType<CloudProjectFileCache>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<CloudProjectTitleCache>()
                .AsSelf()
                .SingleInstance();

            // Recent cloud projects are created with the container.
            builder.RegisterType<CloudRecentProjects>()
                .SingleInstance()
                .AsSelf()
                .AutoActivate();

            // Save transition, project opener and library link are each one instance resolved by
            // concrete type.
            builder.RegisterType<CloudSaveTransition>()
                .SingleInstance()
                .AsSelf();

            builder.RegisterType<CloudProjectOpener>()
                .SingleInstance()
                .AsSelf();

            builder.RegisterType<LandaraLibraryLink>()
                .SingleInstance()
                .AsSelf();

            // Engagement window launcher, shared under its interfaces.
            builder.RegisterType<EngagementWindowLauncher>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Host and launcher are each reachable by concrete type and by interfaces, with one
            // instance either way.
            builder.RegisterType<ScreenRecorder2Host>()
                .SingleInstance()
                .AsImplementedInterfaces()
                .AsSelf();

            builder.RegisterType<ScreenRecorder2Launcher>()
                .SingleInstance()
                .AsImplementedInterfaces()
                .AsSelf();

            // Launch action, import service and import prompt, each shared under its interfaces.
            builder.RegisterType<ScreenRecorder2LaunchAction>()
                .SingleInstance()
                .AsImplementedInterfaces();

            builder.RegisterType<ScreenRecorder2ImportService>()
                .SingleInstance()
                .AsImplementedInterfaces();

            builder.RegisterType<ScreenRecorder2ImportPrompt>()
                .SingleInstance()
                .AsImplementedInterfaces();

            // New dialog on each resolve; externally owned, so the caller disposes it.
            builder.RegisterType<ScreenRecorder2ImportDialog>()
                .AsSelf()
                .ExternallyOwned();

            // Alt text generation and quiz import services, each shared under their interfaces.
            builder.RegisterType<AiAltTextGenerationService>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<QuizMagicImportService>().SingleInstance().AsImplementedInterfaces();

            // Built with the container and reachable by concrete type.
            builder.RegisterType<AiAltTextOnImportService>().AsSelf().SingleInstance().AutoActivate();

            // The downloader is one shared instance; the language map is new on each resolve; the
            // map factory is shared under its interfaces and built with the container.
            builder.RegisterType<LanguageDataByCodeDownloader>().AsSelf().SingleInstance();
            builder.RegisterType<TranslationLanguageMap>().AsSelf();
            builder.RegisterType<TranslationLanguageMapFactory>().AsImplementedInterfaces().SingleInstance().AutoActivate();

            // User shared under its interfaces.
            builder.RegisterType<User>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The team and its shared media, as the team media browser reads them.
            builder.RegisterType<ElbeLia.Subscription.Team>().As<ElbeLia.Subscription.ITeam>().SingleInstance();
            // Synchronizer and team media, each one instance through its interface.
            builder.RegisterType<ElbeLia.TeamMedia.TeamMediaSynchronizer>().As<ElbeLia.TeamMedia.ITeamMediaSynchronizer>().SingleInstance();
            builder.RegisterType<ElbeLia.TeamMedia.TeamMedia>().As<ElbeLia.TeamMedia.ITeamMedia>().SingleInstance();

            // String builder shared under its interfaces.
            builder.RegisterType<GenerationDataTranslatableStringBuilder>().AsImplementedInterfaces().SingleInstance();

            // Importer and exporter have no lifetime, so each resolve gives a new one.
            builder.RegisterType<AiContentImporter>()
                .AsImplementedInterfaces();

            builder.RegisterType<AiContentExporter>()
                .AsImplementedInterfaces();

            // State provider as one instance reachable only by concrete type.
            builder.RegisterType<StorylineStateProvider>().SingleInstance();

            // The agent host is shared through IAuthoringAgentHost.
            builder.RegisterType<AuthoringAgentHost>().As<IAuthoringAgentHost>().SingleInstance();
            // The eleven tools from here to TriggersMcpTool all register under
            // IAuthoringAgentMcpTool; resolving IEnumerable of that interface gives each of them
            // in registration order.
            builder.RegisterType<ExecuteOperationMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<GalleryMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<GetEditorSnapshotMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<InvokeCommandMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<CatalogMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<ProjectMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<PublishMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<SearchCommandsMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<SlideMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<TriggerWizardMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            builder.RegisterType<TriggersMcpTool>().As<IAuthoringAgentMcpTool>().SingleInstance();
            // HTTP transport, which the build callback below starts.
            builder.RegisterType<HttpMcpAuthoringAgentTransport>().As<IAuthoringAgentTransport>().SingleInstance();

            // Runs once the container is built, resolves every registered transport and calls
            // TryStart on each; its result is ignored, so a transport that does not start does not
            // stop the build.
            builder.RegisterBuildCallback(container => {
                foreach (var transport in container.Resolve<IEnumerable<IAuthoringAgentTransport>>()) {
                    transport.TryStart();
                }
            });

            // Alt text helper, application context, suggestions and path helper, each a shared
            // instance under its interfaces.
            builder.RegisterType<AiGeneratedImageAltTextHelper>().SingleInstance().AsImplementedInterfaces();

            builder.RegisterType<StorylineApplicationContext>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<AiAltTextSuggestions>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<Zaldaren.IO.PathHelperService>().AsImplementedInterfaces().SingleInstance();

            // Avatar shape handler, error notifier, generator manager and interaction service,
            // each one instance under its interfaces; the debug simulator is by concrete type.
            builder.RegisterType<AiAvatarShapeHandler>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<AiAvatarErrorNotifier>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<AiAvatarGeneratorManager>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<AiAvatarInteractionService>().SingleInstance().AsImplementedInterfaces();
            builder.RegisterType<AiAvatarDebugSimulator>().SingleInstance();

            // Created with the container, reachable by concrete type.
            builder.RegisterType<AiAvatarResumeCoordinator>().SingleInstance().AutoActivate();

            // Sweep reachable only by concrete type.
            builder.RegisterType<AvatarUnwatermarkSweep>().SingleInstance();

            // Unwatermarking service built with the container.
            builder.RegisterType<UnwatermarkingService>().AsSelf().SingleInstance().AutoActivate();

            // The prefill helper is new on each resolve; the editor launcher is shared.
            builder.RegisterType<AiImagePrefillHelper>().As<IAiImagePrefillHelper>();
            builder.RegisterType<AiImageEditorLauncher>().As<IAiImageEditorLauncher>().SingleInstance();

            // Staging service shared through its interface.
            builder.RegisterType<ContentStagingService>().As<IContentStagingService>().SingleInstance();

            // Tray notifier reachable by concrete type.
            builder.RegisterType<ServiceTrayNotifier>().SingleInstance();

            // Link message box adapter, shared through IWpfLinkMessageBox.
            builder.RegisterType<LinkMessageBoxAdapter>()
                .As<IWpfLinkMessageBox>()
                .SingleInstance();

            // The flag is set once, when the single page is first created, before it is handed to
            // anyone.
            builder.RegisterType<DiagnosticsPage>()
                .As<IDiagnosticsPage>()
                .OnActivated(args => args.Instance.InStorylineViewMode = true)
                .SingleInstance();

            // When the single main form is first created it is stored in the static MainForm as
            // well.
            builder.RegisterType<exMainForm>().AsSelf().SingleInstance()
                .OnActivated(args => Zaldaren.Windows.Forms.ZaldarenApplication.MainForm = args.Instance);

            // Collapsible control, one instance by concrete type.
            builder.RegisterType<AiCollapsibleControl>().AsSelf().SingleInstance();

            // Checked once while Load runs; when it is false none of the settings types below are
            // registered, so resolving them fails.
            if (Features.Settings2.IsAvailable()) {
                builder.RegisterType<SettingsDialogViewModel>().AsImplementedInterfaces().SingleInstance();
                // The view model is shared, while each resolve of the dialog builds a new one.
                builder.RegisterType<SettingsDialog>().AsSelf().InstancePerDependency();

                // These sections form the collection of ISettingsSectionViewModel, returned in
                // this registration order.
                builder.RegisterType<ProxySettingsSectionViewModel>().As<Zaldaren.UserSettings.ISettingsSectionViewModel>().SingleInstance();
                builder.RegisterType<ResetPromptsSettingsSectionViewModel>().As<Zaldaren.UserSettings.ISettingsSectionViewModel>().SingleInstance();
                builder.RegisterType<AuthoringToolsSettingsSectionViewModel>().As<Zaldaren.UserSettings.ISettingsSectionViewModel>().SingleInstance();

                // Only when this check also passes does the update section join, giving four
                // sections instead of three.
                if (Features.InAppUpdatesInStoryline.IsAvailable(defaultWhenTesting: false)) {
                    builder.RegisterType<ProductUpdateSectionViewModel>().As<Zaldaren.UserSettings.ISettingsSectionViewModel>().SingleInstance();
                }
            }
        }
    }
}
