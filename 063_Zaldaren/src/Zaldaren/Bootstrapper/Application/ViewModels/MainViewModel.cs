using System;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Zaldaren.Bootstrapper.Application.Models;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    /// <summary>
    /// Drives the installer screens from Burn's callbacks: detect, then plan, then apply, then a
    /// finished screen or shutdown. A newer version is removed first only where the downgrade
    /// handler allows it; conflicting packages are removed before an install is applied. Burn calls
    /// back on its own thread: the screens change on the dispatcher's.
    /// </summary>
    internal sealed class MainViewModel : BindableBase, IMainViewModel
    {
        private const int FailedFinalResult = 1;
        private const int ERROR_INSTALL_USEREXIT = 1602;
        private const int ERROR_PRODUCT_VERSION = 1638;
        private readonly IEngine engine;
        private readonly ILogger logger;
        private readonly IModel model;
        private readonly IViewModelFactory viewModelFactory;
        private readonly IDispatcher dispatcher;
        private readonly IConflictingPackageHandler conflictingPackageHandler;
        private readonly IDowngradePackageHandler downgradePackageHandler;
        private readonly Version version;
        private IViewModelBase contentViewModel;

        public MainViewModel(
            IBootstrapperApplication bootstrapperApplication,
            IEngine engine,
            ILogger logger,
            IModel model,
            IProgressReporter progressReporter,
            IViewModelFactory viewModelFactory,
            IDispatcher dispatcher,
            IConflictingPackageHandler conflictingPackageHandler,
            IDowngradePackageHandler downgradePackageHandler)
        {
            this.engine = engine;
            this.logger = logger;
            this.model = model;
            this.viewModelFactory = viewModelFactory;
            this.dispatcher = dispatcher;
            this.conflictingPackageHandler = conflictingPackageHandler;
            this.downgradePackageHandler = downgradePackageHandler;
            // In passive mode the close button is hidden and its command can never execute.
            TitleBar = model.Display == Display.Passive
                       ? new TitleBarViewModel(System.Windows.Visibility.Hidden, new NullCommand())
                       : new TitleBarViewModel(System.Windows.Visibility.Visible, new CloseCommand(Events.Aggregator, Views.TopLevelView.Main));
            Theme = new DefaultTheme();
            version = new Version(engine.StringVariables["WixBundleVersion"]);

            bootstrapperApplication.DetectRelatedBundle += DetectRelatedBundle;
            bootstrapperApplication.DetectPackageComplete += DetectPackageComplete;
            bootstrapperApplication.DetectComplete += DetectComplete;
            bootstrapperApplication.PlanBegin += (sender, e) => OnCancelableEvent(e);
            bootstrapperApplication.PlanComplete += PlanComplete;
            bootstrapperApplication.ApplyBegin += ApplyBegin;
            bootstrapperApplication.ExecutePackageComplete += (sender, e) => OnCancelableEvent(e);
            bootstrapperApplication.ExecuteMsiMessage += (sender, e) => OnCancelableEvent(e);
            bootstrapperApplication.ResolveSource += (sender, e) => OnCancelableEvent(e);
            bootstrapperApplication.Progress += (sender, e) => OnCancelableEvent(e);
            bootstrapperApplication.ApplyComplete += ApplyComplete;
            progressReporter.ProgressUpdated += ProgressReporterProgressUpdated;
        }

        public ITitleBarViewModel TitleBar { get; }

        public IViewModelBase ContentViewModel
        {
            get => contentViewModel;
            set
            {
                if (contentViewModel == value)
                {
                    return;
                }

                contentViewModel = value;
                OnPropertyChanged(() => ContentViewModel);
            }
        }

        public LaunchAction ActionToTake { get; private set; }

        public InstallState State { get; private set; }

        public ITheme Theme { get; }

        /// <summary>
        /// Full display always shows the finished screen, passive display shows it only on failure,
        /// and other modes shut down at once.
        /// </summary>
        private bool ShowFinishedView =>
            model.Display == Display.Full || model.Display == Display.Passive && model.FinalResult != 0;

        public void Cancel()
        {
            State = InstallState.Cancelled;
        }

        /// <summary>
        /// During apply the window is not closed; marking the state Cancelled makes the next engine
        /// callback cancel instead.
        /// </summary>
        public void Close()
        {
            if (State != InstallState.Applying)
            {
                dispatcher.InvokeShutdown();
            }
            else
            {
                State = InstallState.Cancelled;
            }
        }

        private void ProgressReporterProgressUpdated(object sender, ProgressPercentEventArgs e)
        {
            if (model.Display == Display.Embedded)
            {
                engine.SendEmbeddedProgress(e.ProgressPercent, e.ProgressPercent);
            }
        }

        private void DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            // Only upgrade relations count; older versions leave State unchanged.
            if (e.RelationType != RelationType.Upgrade)
            {
                return;
            }

            var versionComparison = e.Version.CompareTo(version);
            if (versionComparison > 0)
            {
                State = InstallState.DetectedNewer;
                logger.Log("Detected upgrade bundle with newer version than this bundle");
            }
            else if (versionComparison == 0)
            {
                State = InstallState.Present;
                logger.Log("Detected upgrade bundle with same version as this bundle");
            }
        }

        private void DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e) => dispatcher.Invoke(() => PrepareAction(e));

        private void PrepareAction(DetectPackageCompleteEventArgs e)
        {
            // Completions for packages other than the main one are ignored.
            if (!e.PackageId.Equals(model.PackageFileName, StringComparison.Ordinal))
            {
                return;
            }

            logger.Log("Desired action is {0} with state: {1}.", model.DesiredAction, e.State);

            switch (model.DesiredAction)
            {
                case LaunchAction.Uninstall:
                    PrepareUninstall(e.State);
                    break;
                case LaunchAction.Install:
                    PrepareInstall(e.State);
                    break;
                default:
                    HandleInvalidInstallState(viewModelFactory.CreateUnsupportedAction());
                    break;
            }
        }

        private void PrepareInstall(PackageState packageState)
        {
            logger.Log("Preparing install.");

            // The newer version is removed first where the handler allows it (never with a full
            // UI); otherwise a newer version falls through to the error below.
            if (State == InstallState.DetectedNewer && downgradePackageHandler.IsDowngradeEligible())
            {
                logger.Log("Downgrade is requested, uninstalling newer version first.");
                ContentViewModel = viewModelFactory.CreateDowngrade();
                downgradePackageHandler.UninstallForDowngrade();
                State = InstallState.Initializing;
                packageState = PackageState.Absent;
            }

            // Order matters: with a bundle of the same version the already-installed screen wins
            // over the newer-version check.
            if (packageState == PackageState.Present || State == InstallState.Present)
            {
                logger.LogError("Package or bundle is present, cannot install.");
                HandleInvalidInstallState(viewModelFactory.CreateAlreadyInstalled());
                return;
            }

            if (packageState == PackageState.Obsolete || State == InstallState.DetectedNewer)
            {
                logger.LogError("Package or bundle is obsolete, cannot install.");
                HandleInvalidInstallState(viewModelFactory.CreateNewerVersionInstalled(), ERROR_PRODUCT_VERSION);
                return;
            }

            if (!conflictingPackageHandler.CanHandleConflictingPackages())
            {
                HandleInvalidInstallState(viewModelFactory.CreateConflictingPackageInstalled());
                return;
            }

            logger.Log("Package is not present or obsolete, continuing with installation.");

            State = InstallState.NotPresent;
            ActionToTake = LaunchAction.Install;
            ContentViewModel = viewModelFactory.CreateInstall(this);
            // Only the install screen offers the culture menu, and the folder picker where the
            // bundle lets the install folder be chosen.
            TitleBar.CultureViewModel = contentViewModel as ICultureViewModel;
            TitleBar.BrowseButtonCommand = model.SupportsCustomInstallLocation ? new BrowseCommand(model) : null;
        }

        private void PrepareUninstall(PackageState packageState)
        {
            logger.Log("Preparing uninstall. PackageState: {0}, Relation: {1}.", packageState, model.Relation);

            State = InstallState.Present;
            ActionToTake = LaunchAction.Uninstall;
            ContentViewModel = viewModelFactory.CreateUninstall(this);
            TitleBar.CultureViewModel = null;
            TitleBar.BrowseButtonCommand = null;
        }

        private void DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            // A negative status is a failure HRESULT and ends the run with that code.
            if (e.Status < 0)
            {
                logger.Log("Detect complete, setting final result to {0}.", e.Status);
                OperationFinished(e.Status);
                return;
            }

            if (State == InstallState.Cancelled)
            {
                logger.Log("Detect complete. Cancelling.");
                OperationFinished(ERROR_INSTALL_USEREXIT);
                return;
            }

            // Full display waits for the user to start the action; other modes plan it straight
            // away.
            if (model.Display != Display.Full)
            {
                model.PlanAction(ActionToTake);
            }
        }

        /// <summary>
        /// Records the error code and shows the finished view; outside full display it shuts down
        /// at once.
        /// </summary>
        private void HandleInvalidInstallState(IFinishedViewModel finishedViewModel, int errorCode = FailedFinalResult)
        {
            logger.LogError("Handling invalid state.");

            model.FinalResult = errorCode;

            ContentViewModel = finishedViewModel;
            TitleBar.CultureViewModel = null;
            TitleBar.BrowseButtonCommand = null;
            if (model.Display == Display.Full)
            {
                logger.LogError("Display mode is full, displaying finished view model.");
            }
            else
            {
                logger.LogError("Display mode is not full, setting action to take to Unknown, state to Cancelled, and shutting down.");
                ActionToTake = LaunchAction.Unknown;
                State = InstallState.Cancelled;
                dispatcher.InvokeShutdown();
            }
        }

        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (e.Status < 0)
            {
                logger.Log("Plan complete, setting final result to {0}.", e.Status);
                OperationFinished(e.Status);
                return;
            }

            if (State == InstallState.Cancelled)
            {
                logger.Log("Plan complete. Cancelling.");
                OperationFinished(ERROR_INSTALL_USEREXIT);
                return;
            }

            // Conflicting packages are removed only once the install is about to be applied.
            if (ActionToTake == LaunchAction.Install && !conflictingPackageHandler.HandleConflictingPackages())
            {
                dispatcher.Invoke(() => HandleInvalidInstallState(viewModelFactory.CreateConflictingPackageInstalled()));
                return;
            }

            logger.Log("Plan complete. Applying action.");
            model.ApplyAction();
        }

        private void ApplyBegin(object sender, ApplyBeginEventArgs e) => dispatcher.Invoke(() => ShowProgress(e));

        private void ShowProgress(ApplyBeginEventArgs e)
        {
            // Cancel is checked first, so a cancelled run never switches to the progress view.
            OnCancelableEvent(e);
            if (e.Result == Result.Cancel)
            {
                return;
            }

            State = InstallState.Applying;
            ContentViewModel = viewModelFactory.CreateExecute(this);
            TitleBar.CultureViewModel = null;
            TitleBar.BrowseButtonCommand = null;
        }

        private void ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            logger.Log("Apply complete, setting final result to {0}.", e.Status);
            OperationFinished(e.Status);
        }

        private void OperationFinished(int finalResult) => dispatcher.Invoke(() => ShowFinished(finalResult));

        private void ShowFinished(int finalResult)
        {
            // Complete must be set before the finished screen appears, so that Close shuts the
            // window down instead of only cancelling.
            State = InstallState.Complete;
            model.FinalResult = finalResult;

            if (ShowFinishedView)
            {
                logger.Log("MainViewModel finished, showing finished view.");
                ContentViewModel = viewModelFactory.CreateInstallationComplete(ActionToTake);
                TitleBar.CultureViewModel = null;
                TitleBar.BrowseButtonCommand = null;
            }
            else
            {
                logger.Log("MainViewModel finished, not showing finished view. Shutting down.");
                dispatcher.InvokeShutdown();
            }
        }

        /// <summary>
        /// Sets Cancel but never clears it, so a cancel made elsewhere is never undone.
        /// </summary>
        private void OnCancelableEvent(ResultEventArgs e)
        {
            if (State == InstallState.Cancelled)
            {
                e.Result = Result.Cancel;
            }
        }
    }
}
