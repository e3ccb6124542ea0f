/*
 * Drives the installer's UI through the WiX engine's detect, plan and apply events, picking which
 * content view model to show and which final result to record. Detect starts detection; the
 * DetectBegin, DetectRelatedBundle and DetectPackageComplete handlers set State and ActionToTake,
 * and DetectComplete and PlanComplete move on to planning and applying. When a newer bundle is
 * found outside Full display, a downgrade view takes over: handlers are unregistered, and
 * ResumeFromDowngrade re-registers them and detects again. Cancel and Close only set State to
 * Cancelled, which the cancellable-event handlers turn into engine cancellations.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Zaldaren.Runtime.InteropServices;
using Microsoft.Practices.Prism.Mvvm;
using ElbeLia.Bootstrapper.Application.Models;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class MainViewModel : BindableBase, IMainViewModel
    {
        /// <summary>
        /// Default code written to FinalResult by HandleInvalidInstallState when no specific code
        /// is passed.
        /// </summary>
        private const int FailedFinalResult = 1;
        /// <summary>
        /// Windows error codes used as final results: machine type mismatch when VersionNT64 is
        /// missing, user exit on cancellation, and product version when a newer bundle or obsolete
        /// package blocks the install.
        /// </summary>
        private const int ERROR_EXE_MACHINE_TYPE_MISMATCH = 216;
        private const int ERROR_INSTALL_USEREXIT = 1602;
        private const int ERROR_PRODUCT_VERSION = 1638;
        private readonly IDefaultBootstrapperApplication bootstrapperApplication;
        private readonly IEngine engine;
        private readonly ILogger logger;
        private IViewModelBase contentViewModel;
        private readonly IModel model;
        private readonly IProgressReporter progressReporter;
        private readonly IViewModelFactory viewModelFactory;
        /// <summary>
        /// Set once the downgrade view has taken over; it rescales embedded progress into the upper
        /// half and stops PrepareInstall from starting a second downgrade.
        /// </summary>
        private bool uninstalledNewerVersion;
        private readonly IDispatcher dispatcher;
        /// <summary>
        /// This bundle's version, which DetectRelatedBundle compares against each related upgrade
        /// bundle.
        /// </summary>
        private readonly string version;

        public MainViewModel(
            IDefaultBootstrapperApplication bootstrapperApplication,
            IEngine engine,
            ILogger logger,
            IModel model,
            IProgressReporter progressReporter,
            IViewModelFactory viewModelFactory,
            IDispatcher dispatcher)
        {
            this.bootstrapperApplication = bootstrapperApplication;
            this.engine = engine;
            this.logger = logger;
            this.model = model;
            this.progressReporter = progressReporter;
            this.viewModelFactory = viewModelFactory;
            this.dispatcher = dispatcher;
            // Passive display hides the close button and gives it a command that can never
            // execute; every other display closes the main view through the event aggregator.
            TitleBar = this.model.Display == Display.Passive
                       ? new TitleBarViewModel(System.Windows.Visibility.Hidden, new NullCommand())
                       : new TitleBarViewModel(
                           System.Windows.Visibility.Visible,
                           new CloseCommand(Events.Aggregator, Views.TopLevelView.Main));
            Theme = new DefaultTheme();
            // Read before the handlers are registered, so the version is set before any
            // related-bundle event can be compared against it.
            version = engine.GetVariableVersion("WixBundleVersion");
            RegisterEventHandlers();
        }

        public ITitleBarViewModel TitleBar { get; }

        public IViewModelBase ContentViewModel
        {
            get => contentViewModel;
            set
            {
                // Interface equality is by reference, so assigning the same instance again raises
                // no change notification.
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
        /// &amp;&amp; binds tighter than ||, so this reads Full, or Passive with a non-zero
        /// FinalResult; Embedded and every other display never shows the finished view.
        /// </summary>
        private bool ShowFinishedView =>
            this.model.Display == Display.Full || this.model.Display == Display.Passive && this.model.FinalResult != 0;

        /// <summary>
        /// Product codes of newer upgrade bundles found during detection; cleared at each
        /// DetectBegin, so a re-detect after a downgrade starts empty.
        /// </summary>
        public HashSet<string> DowngradeBundleCodes { get; } = new HashSet<string>();

        public void Cancel()
        {
            State = InstallState.Cancelled;
        }

        /// <summary>
        /// While applying, the window stays open and the run is only marked Cancelled, so the next
        /// cancellable engine callback cancels it; in any other state the dispatcher shuts down at
        /// once.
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

        /// <summary>
        /// Subscribes to the engine events and to progress; UnregisterEventHandlers must remove
        /// exactly the same set, because the downgrade path unregisters and then registers again.
        /// </summary>
        private void RegisterEventHandlers()
        {
            bootstrapperApplication.DetectBegin += DetectBegin;
            bootstrapperApplication.DetectRelatedBundle += DetectRelatedBundle;
            bootstrapperApplication.DetectComplete += DetectComplete;
            bootstrapperApplication.DetectPackageComplete += DetectPackageComplete;
            bootstrapperApplication.PlanComplete += PlanComplete;
            bootstrapperApplication.ElevateComplete += OnElevateComplete;
            bootstrapperApplication.ApplyBegin += ApplyBegin;
            bootstrapperApplication.ApplyComplete += ApplyComplete;
            bootstrapperApplication.PlanBegin += OnCancelableEvent;
            bootstrapperApplication.PlanRelatedBundle += OnCancelableEvent;
            bootstrapperApplication.PlanRollbackBoundary += OnCancelableEvent;
            bootstrapperApplication.PlanPackageBegin += OnCancelableEvent;
            bootstrapperApplication.PlanMsiPackage += OnCancelableEvent;
            bootstrapperApplication.ElevateBegin += OnCancelableEvent;
            bootstrapperApplication.Progress += OnCancelableEvent;
            bootstrapperApplication.ApplyBegin += OnCancelableEvent;
            bootstrapperApplication.RegisterBegin += OnCancelableEvent;
            bootstrapperApplication.CacheBegin += OnCancelableEvent;
            bootstrapperApplication.CachePackageBegin += OnCancelableEvent;
            bootstrapperApplication.CacheAcquireBegin += OnCancelableEvent;
            bootstrapperApplication.CacheAcquireProgress += OnCancelableEvent;
            bootstrapperApplication.CacheAcquireResolving += OnCancelableEvent;
            bootstrapperApplication.CacheVerifyBegin += OnCancelableEvent;
            bootstrapperApplication.CacheVerifyProgress += OnCancelableEvent;
            bootstrapperApplication.CacheContainerOrPayloadVerifyBegin += OnCancelableEvent;
            bootstrapperApplication.CacheContainerOrPayloadVerifyProgress += OnCancelableEvent;
            bootstrapperApplication.CachePayloadExtractBegin += OnCancelableEvent;
            bootstrapperApplication.CachePayloadExtractProgress += OnCancelableEvent;
            bootstrapperApplication.ExecuteBegin += OnCancelableEvent;
            bootstrapperApplication.ExecuteProgress += OnCancelableEvent;
            bootstrapperApplication.ExecutePackageBegin += OnCancelableEvent;
            // These two events report through a Result value rather than a Cancel flag, so they
            // use a separate handler.
            bootstrapperApplication.ExecuteFilesInUse += OnCancelableResultEvent;
            bootstrapperApplication.ExecuteMsiMessage += OnCancelableResultEvent;
            progressReporter.ProgressUpdated += ProgressReporterProgressUpdated;
        }

        private void UnregisterEventHandlers()
        {
            bootstrapperApplication.DetectBegin -= DetectBegin;
            bootstrapperApplication.DetectRelatedBundle -= DetectRelatedBundle;
            bootstrapperApplication.DetectComplete -= DetectComplete;
            bootstrapperApplication.DetectPackageComplete -= DetectPackageComplete;
            bootstrapperApplication.PlanComplete -= PlanComplete;
            bootstrapperApplication.ElevateComplete -= OnElevateComplete;
            bootstrapperApplication.ApplyBegin -= ApplyBegin;
            bootstrapperApplication.ApplyComplete -= ApplyComplete;
            bootstrapperApplication.PlanBegin -= OnCancelableEvent;
            bootstrapperApplication.PlanRelatedBundle -= OnCancelableEvent;
            bootstrapperApplication.PlanRollbackBoundary -= OnCancelableEvent;
            bootstrapperApplication.PlanPackageBegin -= OnCancelableEvent;
            bootstrapperApplication.PlanMsiPackage -= OnCancelableEvent;
            bootstrapperApplication.ElevateBegin -= OnCancelableEvent;
            bootstrapperApplication.Progress -= OnCancelableEvent;
            bootstrapperApplication.ApplyBegin -= OnCancelableEvent;
            bootstrapperApplication.RegisterBegin -= OnCancelableEvent;
            bootstrapperApplication.CacheBegin -= OnCancelableEvent;
            bootstrapperApplication.CachePackageBegin -= OnCancelableEvent;
            bootstrapperApplication.CacheAcquireBegin -= OnCancelableEvent;
            bootstrapperApplication.CacheAcquireProgress -= OnCancelableEvent;
            bootstrapperApplication.CacheAcquireResolving -= OnCancelableEvent;
            bootstrapperApplication.CacheVerifyBegin -= OnCancelableEvent;
            bootstrapperApplication.CacheVerifyProgress -= OnCancelableEvent;
            bootstrapperApplication.CacheContainerOrPayloadVerifyBegin -= OnCancelableEvent;
            bootstrapperApplication.CacheContainerOrPayloadVerifyProgress -= OnCancelableEvent;
            bootstrapperApplication.CachePayloadExtractBegin -= OnCancelableEvent;
            bootstrapperApplication.CachePayloadExtractProgress -= OnCancelableEvent;
            bootstrapperApplication.ExecuteBegin -= OnCancelableEvent;
            bootstrapperApplication.ExecuteProgress -= OnCancelableEvent;
            bootstrapperApplication.ExecutePackageBegin -= OnCancelableEvent;
            bootstrapperApplication.ExecuteFilesInUse -= OnCancelableResultEvent;
            bootstrapperApplication.ExecuteMsiMessage -= OnCancelableResultEvent;
            progressReporter.ProgressUpdated -= ProgressReporterProgressUpdated;
        }

        /// <summary>
        /// Forwards progress to the engine only in Embedded display.
        /// </summary>
        private void ProgressReporterProgressUpdated(object sender, ProgressPercentEventArgs e)
        {
            if (model.Display != Display.Embedded)
            {
                return;
            }

            // After a downgrade, the second pass fills 50–100: for example, 41% becomes 50 + 41/2
            // = 50 + 20 = 70 with integer division.
            var progress = !uninstalledNewerVersion ? e.ProgressPercent : 50 + e.ProgressPercent / 2;
            engine.SendEmbeddedProgress(progress, progress);
        }

        public void Detect()
        {
            // Without the VersionNT64 variable, detection never starts and the 64-bit-required
            // view is shown with the machine-type-mismatch code.
            if (!engine.ContainsVariable("VersionNT64"))
            {
                HandleInvalidInstallState(
                    viewModelFactory.Create64BitWindowsRequired(),
                    ERROR_EXE_MACHINE_TYPE_MISMATCH);
                return;
            }

            model.Detect();
        }

        private void DetectBegin(object sender, DetectBeginEventArgs e)
        {
            // Resets State, ActionToTake and the downgrade codes, so each detection pass,
            // including the one after a downgrade, starts clean.
            State = InstallState.Initializing;
            ActionToTake = LaunchAction.Unknown;
            DowngradeBundleCodes.Clear();
        }

        private void DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            // Only upgrade-related bundles matter here; other relation types leave State
            // unchanged.
            if (e.RelationType != RelationType.Upgrade)
            {
                return;
            }

            // A positive result means the related bundle is newer (for example, 2.0 against this
            // bundle's 1.0), giving DetectedNewer; equal versions give Present; an older related
            // bundle leaves State unchanged.
            var versionComparison = engine.CompareVersions(e.Version, version);
            if (versionComparison > 0)
            {
                State = InstallState.DetectedNewer;
                logger.Log("Detected upgrade bundle with newer version than this bundle");
                DowngradeBundleCodes.Add(e.ProductCode);
            }
            else if (versionComparison == 0)
            {
                State = InstallState.Present;
                logger.Log("Detected upgrade bundle with same version as this bundle");
            }
        }

        private void DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            // Checks run in order: engine failure, then user cancellation, then handover to the
            // downgrade view, then automatic planning.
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

            if (contentViewModel is DowngradeViewModel downgradeViewModel)
            {
                // The flag is set and the handlers are removed before the downgrade view gets the
                // event, so this view model ignores engine events until ResumeFromDowngrade.
                uninstalledNewerVersion = true;
                UnregisterEventHandlers();
                downgradeViewModel.OnDetectComplete(e, ActionToTake);
                return;
            }

            // Outside Full display, planning starts right away; in Full display this handler does
            // not plan.
            if (model.Display != Display.Full)
            {
                model.PlanAction(ActionToTake);
            }
        }

        /// <summary>
        /// A negative status from the downgrade ends the run with that status; otherwise handlers
        /// are re-registered and detection repeats, now with uninstalledNewerVersion set.
        /// </summary>
        public void ResumeFromDowngrade(int status)
        {
            if (status < 0)
            {
                logger.Log("Downgrade complete, setting final result to {0}.", status);
                OperationFinished(status);
                return;
            }

            RegisterEventHandlers();
            model.Detect();
        }

        private void DetectPackageComplete(object sender, DetectPackageCompleteEventArgs eventArgs)
        {
            // Reacts only to the package whose id matches model.PackageFileName exactly and
            // case-sensitively; completions for other packages are ignored.
            if (!eventArgs.PackageId.Equals(model.PackageFileName, StringComparison.Ordinal))
            {
                return;
            }

            logger.Log("Desired action is {0} with state: {1}.", model.DesiredAction, eventArgs.State);

            switch (model.DesiredAction)
            {
                case LaunchAction.Uninstall:
                    PrepareUninstall(eventArgs.State);
                    break;
                case LaunchAction.Install:
                    PrepareInstall(eventArgs.State);
                    break;
                default:
                    HandleInvalidInstallState(viewModelFactory.CreateUnsupportedAction());
                    break;
            }
        }

        private void PrepareInstall(PackageState packageState)
        {
            logger.Log("Preparing install.");

            // The downgrade is tried only once and never in Full display; it switches ActionToTake
            // to Uninstall and shows the downgrade view, and that view receives the next
            // DetectComplete.
            if (!uninstalledNewerVersion && State == InstallState.DetectedNewer &&
                model.Display != Display.Full)
            {
                logger.Log("Downgrade is requested, uninstalling newer version first.");
                ActionToTake = LaunchAction.Uninstall;
                ContentViewModel = viewModelFactory.CreateDowngrade(bootstrapperApplication, engine, this);
                TitleBar.CultureViewModel = null;
                TitleBar.BrowseButtonCommand = null;
                return;
            }

            // A present package or a same-version bundle is checked before obsolescence, so a run
            // that is both present and obsolete ends with the default code 1, not 1638.
            if (packageState == PackageState.Present || State == InstallState.Present)
            {
                logger.LogError("Package or bundle is present, cannot install.");
                HandleInvalidInstallState(viewModelFactory.CreateAlreadyInstalled());
                return;
            }

            // Also reached when a newer bundle is still detected after a downgrade pass, because
            // uninstalledNewerVersion then skips the downgrade branch above.
            if (packageState == PackageState.Obsolete || State == InstallState.DetectedNewer)
            {
                logger.LogError("Package or bundle is obsolete, cannot install.");
                HandleInvalidInstallState(
                    viewModelFactory.CreateNewerVersionInstalled(),
                    ERROR_PRODUCT_VERSION);
                return;
            }

            logger.Log("Package is not present or obsolete, continuing with installation.");

            State = InstallState.NotPresent;
            ActionToTake = LaunchAction.Install;
            ContentViewModel = viewModelFactory.CreateInstall(this);
            TitleBar.CultureViewModel = contentViewModel as ICultureViewModel;
            TitleBar.BrowseButtonCommand = null;
        }

        private void PrepareUninstall(PackageState packageState)
        {
            logger.Log(
                "Preparing uninstall. PackageState: {0}, Relation: {1}.",
                packageState,
                model.Relation);


            // Uninstall proceeds whatever the package state; packageState and model.Relation are
            // only logged.
            State = InstallState.Present;
            ActionToTake = LaunchAction.Uninstall;
            ContentViewModel = viewModelFactory.CreateUninstall(this);
            TitleBar.CultureViewModel = null;
            TitleBar.BrowseButtonCommand = null;
        }

        private void HandleInvalidInstallState(IFinishedViewModel finishedViewModel, int errorCode = FailedFinalResult)
        {
            logger.LogError("Handling invalid state.");

            // FinalResult is written before any shutdown, so the exit code is already set when the
            // dispatcher stops.
            model.FinalResult = errorCode;

            ContentViewModel = finishedViewModel;
            TitleBar.CultureViewModel = null;
            TitleBar.BrowseButtonCommand = null;
            // Full display keeps the finished view on screen; other displays mark the run
            // Cancelled and shut down immediately.
            if (model.Display == Display.Full)
            {
                logger.LogError("Display mode is full, displaying finished view model.");
            }
            else
            {
                logger.LogError("Display mode is not full, setting action to take to Unknown, state to Cancelled, and executing finished command.");
                ActionToTake = LaunchAction.Unknown;
                State = InstallState.Cancelled;
                dispatcher.InvokeShutdown();
            }
        }

        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // A negative engine status wins over cancellation; a user cancellation is recorded as
            // the user-exit code instead.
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

            logger.Log("Plan complete. Applying action.");
            model.ApplyAction();
        }

        private void OnElevateComplete(object sender, ElevateCompleteEventArgs e)
        {
            // Brings the window at model.Hwnd back to the foreground once elevation finishes.
            user32.SetForegroundWindow(model.Hwnd);
        }

        private void ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            // The cancellation check runs first; if it cancels, State and the current view stay as
            // they were.
            OnCancelableEvent(sender, e);

            if (e.Cancel)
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

        private void OperationFinished(int finalResult)
        {
            // FinalResult must be set before ShowFinishedView is read, because Passive display
            // depends on whether it is non-zero.
            State = InstallState.Complete;
            model.FinalResult = finalResult;

            if (ShowFinishedView)
            {
                logger.Log("MainViewModel finished, showing finished view.");
                // The finished view is built from ActionToTake, so it reflects the install,
                // uninstall or downgrade action chosen earlier.
                ContentViewModel = viewModelFactory.CreateInstallationComplete(ActionToTake);
                TitleBar.CultureViewModel = null;
                TitleBar.BrowseButtonCommand = null;
            }
            else
            {
                logger.Log("MainViewModel finished, not showing finished view. Executing finished command.");
                dispatcher.InvokeShutdown();
            }
        }

        /// <summary>
        /// Cancels only once State is Cancelled; otherwise the engine's default is left untouched.
        /// </summary>
        private void OnCancelableEvent(object sender, CancellableHResultEventArgs resultEventArgs)
        {
            if (State == InstallState.Cancelled)
            {
                resultEventArgs.Cancel = true;
            }
        }

        private void OnCancelableResultEvent(object sender, ResultEventArgs resultEventArgs)
        {
            if (State == InstallState.Cancelled)
            {
                resultEventArgs.Result = Result.Cancel;
            }
        }
    }
}
