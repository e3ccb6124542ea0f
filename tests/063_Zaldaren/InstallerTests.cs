using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;
using Zaldaren.Bootstrapper.Application;
using Zaldaren.Bootstrapper.Application.ViewModels;
using Zaldaren.Desktop.InstalledPackages;
using IConflictingPackageHandler = Zaldaren.Desktop.InstalledPackages.IConflictingPackageHandler;
using IDowngradePackageHandler = Zaldaren.Desktop.InstalledPackages.IDowngradePackageHandler;
using IEngine = Zaldaren.Bootstrapper.Application.IEngine;
using InstallerModel = Zaldaren.Bootstrapper.Application.Models.Model;

namespace Zaldaren.Tests.Bootstrapper
{
    /// <summary>
    /// The WiX v3 installer UI (063): its bootstrapper application, created by BootstrapperCore's
    /// factory for the WiX v3 engine stand-in, with its model, progress, conflict and downgrade
    /// handling and finish command. Its main view model, title bar and views use WPF types, which
    /// do not load under Mono.
    /// </summary>
    public sealed class InstallerTests : IDisposable
    {
        private static readonly TimeSpan Patience = TimeSpan.FromSeconds(30);
        private readonly StandInBurnEngine burn = new StandInBurnEngine();
        private ZaldarenBootstrapperApplication application;
        private IEngine engine;

        public InstallerTests()
        {
            burn.Variables["WixBundleVersion"] = "3.0.0.0";
            burn.Variables["ApplicationName"] = "Storyline";
            burn.Variables["PackageFileName"] = "Storyline.msi";
            burn.Packages.Add(new KeyValuePair<string, PackageState>("Storyline.msi", PackageState.Absent));
        }

        public void Dispose() => burn.Dispose();

        [Fact]
        public void Detects_an_absent_product_and_installs_it_with_progress_reaching_100()
        {
            Start("-quiet");
            var model = new InstallerModel(new BootstrapperCommandWrapper(application.Command), engine, new InstallProperties(engine), null, null, null, null);
            using var progressReporter = new ProgressReporter(application, model.DesiredAction);
            var execute = new ExecuteViewModel(application, new MainViewModelDouble(), model, progressReporter, new DelegateCommandFactory());
            var detected = new List<PackageState>();
            var applied = new ManualResetEventSlim();
            application.DetectPackageComplete += (sender, e) => detected.Add(e.State);
            application.DetectComplete += (sender, e) => model.PlanAction(model.DesiredAction);
            application.PlanComplete += (sender, e) => model.ApplyAction();
            application.ApplyComplete += (sender, e) =>
            {
                model.FinalResult = e.Status;
                applied.Set();
            };

            application.Engine.Detect();

            Assert.True(applied.Wait(Patience));
            Assert.Equal(PackageState.Absent, Assert.Single(detected));
            Assert.Equal(LaunchAction.Install, burn.PlannedAction);
            Assert.Equal(0, model.FinalResult);
            Assert.Equal(100, execute.Progress);
            Assert.Equal(PackageState.Present, burn.Packages[0].Value);
        }

        [Fact]
        public void A_newer_bundle_is_detected_as_a_downgrade_that_an_interactive_install_refuses_to_remove()
        {
            burn.RelatedBundles.Add(Tuple.Create("{NEWER}", RelationType.Upgrade, new Version(4, 0, 0, 0)));
            Start();
            var newer = new List<RelatedOperation>();
            var detected = new ManualResetEventSlim();
            application.DetectRelatedBundle += (sender, e) => newer.Add(e.Operation);
            application.DetectComplete += (sender, e) => detected.Set();
            var downgrades = new Downgrades { Eligible = true };
            var handler = new Zaldaren.Bootstrapper.Application.DowngradePackageHandler(new Logger(engine), NewModel(), downgrades);

            application.Engine.Detect();

            Assert.True(detected.Wait(Patience));
            Assert.Equal(RelatedOperation.Downgrade, Assert.Single(newer));
            Assert.False(handler.IsDowngradeEligible());
            Assert.Equal(0, downgrades.Asked);
        }

        [Fact]
        public void Install_progress_averages_cache_and_execute_and_uninstall_counts_execute_only()
        {
            burn.Packages.Add(new KeyValuePair<string, PackageState>("Runtime.msi", PackageState.Absent));
            Start();

            var install = Apply(LaunchAction.Install);
            var uninstall = Apply(LaunchAction.Uninstall);

            Assert.Equal(new[] { 25, 50, 50, 75, 100 }, install);
            Assert.Equal(new[] { 0, 50, 100 }, uninstall);
        }

        [Fact]
        public void Conflicting_packages_are_removed_silently_only_when_the_installer_is_not_interactive()
        {
            Start("-passive");
            var conflicts = new Conflicts { Detected = true, Removable = true };

            Assert.False(Handler(NewModel(Display.Full), conflicts).HandleConflictingPackages());
            Assert.Empty(conflicts.Uninstalls);

            Assert.True(Handler(NewModel(), conflicts).HandleConflictingPackages());
            Assert.Equal(InstallerDisplay.Silent, Assert.Single(conflicts.Uninstalls));
        }

        [Fact]
        public void Conflicts_that_cannot_be_removed_or_fail_to_uninstall_stop_the_install()
        {
            Start("-quiet");

            Assert.False(Handler(NewModel(), new Conflicts { Detected = true }).CanHandleConflictingPackages());
            Assert.False(Handler(NewModel(), new Conflicts { Detected = true, Removable = true, Fails = true }).HandleConflictingPackages());
            Assert.True(Handler(NewModel(Display.Full), new Conflicts()).HandleConflictingPackages());
        }

        [Fact]
        public void Progress_is_reported_only_to_an_absolute_endpoint_named_on_the_command_line()
        {
            Start("-passive");
            using var reporter = new ProgressReporter(application, LaunchAction.Install);
            var named = NewModel(Display.Passive, "ProgressServiceEndpoint=net.pipe://localhost/Progress");

            Assert.True(named.CanReportProgress);
            Assert.Equal(new Uri("net.pipe://localhost/Progress"), named.ProgressServiceEndpoint);
            Assert.False(NewModel(Display.Full, "ProgressServiceEndpoint=Progress").CanReportProgress);
            Assert.Null(new ProgressServiceClientFactory(NewModel(Display.None), null).Create(reporter));
        }

        [Fact]
        public void Finishing_starts_the_product_unless_it_was_uninstalled_and_always_shuts_down()
        {
            Start();
            var launcher = new Launcher();
            var dispatcher = new Dispatcher();
            var logger = new Logger(engine);

            new FinishedCommand(logger, NewModel(), launcher, LaunchAction.Uninstall, dispatcher).Execute();
            Assert.Equal(0, launcher.Launches);

            launcher.Fails = true;
            new FinishedCommand(logger, NewModel(), launcher, LaunchAction.Install, dispatcher).Execute();
            Assert.Equal(1, launcher.Launches);
            Assert.Equal(2, dispatcher.Shutdowns);
            Assert.Contains(burn.LogLines, line => line.StartsWith("Error: Exception occurred during finish command", StringComparison.Ordinal));
        }

        [Fact]
        public void A_conflicting_package_ends_setup_with_its_own_message_and_finish_shuts_down()
        {
            var dispatcher = new Dispatcher();

            var finished = (FinishedViewModel)FinishedViewModel.CreateConflictingPackageInstalled("Storyline", dispatcher);
            finished.FinishCommand.Execute(null);

            Assert.Equal("Install canceled", finished.Title);
            Assert.Equal("Conflicting package installed Storyline", finished.Message);
            Assert.Equal(1, dispatcher.Shutdowns);
        }

        /// <summary>
        /// A passive run whose apply fails (its package is cancelled as it begins) shows the finished
        /// page the main view model asks its factory for, with the failure; its Finish ends the run.
        /// </summary>
        [Fact]
        public void A_failed_passive_install_reaches_a_finished_page_whose_command_ends_the_run()
        {
            Start("-passive");
            var model = new InstallerModel(new BootstrapperCommandWrapper(application.Command), engine, new InstallProperties(engine), null, null, new ErrorMessageFactory().Create(), null);
            var dispatcher = new Dispatcher();
            using var progressReporter = new ProgressReporter(application, model.DesiredAction);
            var pages = new ViewModelFactory(application, model, progressReporter, null, new DelegateCommandFactory(), new FinishedCommandFactory(new Logger(engine), model, new Launcher(), dispatcher), dispatcher);
            pages.CreateExecute(new MainViewModelDouble { State = InstallState.Cancelled });
            FinishedViewModel finished = null;
            var applied = new ManualResetEventSlim();
            application.PlanComplete += (sender, e) => model.ApplyAction();
            application.ApplyComplete += (sender, e) =>
            {
                // As the main view model's ShowFinished: a passive run shows the page only on failure.
                model.FinalResult = e.Status;
                finished = (FinishedViewModel)pages.CreateInstallationComplete(model.DesiredAction);
                applied.Set();
            };

            model.PlanAction(model.DesiredAction);

            Assert.True(applied.Wait(Patience));
            Assert.Equal(PackageState.Absent, burn.Packages[0].Value);
            Assert.Equal("Install fail title", finished.Title);
            Assert.Equal("Error " + StandInBurnEngine.UserExit, finished.ErrorNumber);
            finished.FinishCommand.Execute(null);
            Assert.Equal(1, dispatcher.Shutdowns);
        }

        /// <summary>
        /// The uninstall page the main view model asks its factory for: while the program runs its command
        /// warns (its UninstallView shows the warning in a message window, read, not run, here); once the
        /// program has closed, it plans the uninstall.
        /// </summary>
        [Fact]
        public void Uninstall_warns_while_the_program_runs_and_plans_once_it_has_closed()
        {
            burn.Variables["ProcessNames"] = "Storyline";
            Start();
            var processes = new Processes { Running = true };
            var model = new InstallerModel(new BootstrapperCommandWrapper(application.Command), engine, new InstallProperties(engine), processes, null, null, null);
            var pages = new ViewModelFactory(application, model, null, new SystemSoundsWrapper(), new DelegateCommandFactory(), null, null);
            var uninstall = (UninstallViewModel)pages.CreateUninstall(new MainViewModelDouble());
            var warnings = new List<string>();
            var planned = new ManualResetEventSlim();
            uninstall.OnShowWarning += (sender, e) => warnings.Add(e.WarningMessage);
            application.PlanComplete += (sender, e) => planned.Set();

            uninstall.UninstallCommand.Execute(null);
            Assert.Equal("Application running Storyline", Assert.Single(warnings));

            processes.Running = false;
            uninstall.UninstallCommand.Execute(null);
            Assert.True(planned.Wait(Patience));
            Assert.Single(warnings);
            Assert.Equal(LaunchAction.Uninstall, burn.PlannedAction);
        }

        /// <summary>The engine's part of starting the application, without running it (its Run needs WPF).</summary>
        private void Start(params string[] commandLine)
        {
            UseClientConfiguration();
            application = Assert.IsType<ZaldarenBootstrapperApplication>(burn.Create(commandLine));
            engine = new EngineWrapper(application.Engine);
        }

        /// <summary>
        /// Under Mono, System.Web's HttpUtility (which the translation export calls) swaps the
        /// process's configuration system for the web one, which does not read this assembly's
        /// .config and its WiX host section; the client one is put back before the factory reads it.
        /// </summary>
        private static void UseClientConfiguration()
        {
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            if (configSystem?.GetValue(null)?.GetType().Name == "HttpConfigurationSystem")
            {
                configSystem.SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
            }
        }

        /// <summary>Plans and applies the action; the overall percentages the application shows.</summary>
        private List<int> Apply(LaunchAction action)
        {
            var percents = new List<int>();
            var applied = new ManualResetEventSlim();
            using var reporter = new ProgressReporter(application, action);
            reporter.ProgressUpdated += (sender, e) => percents.Add(e.ProgressPercent);
            EventHandler<PlanCompleteEventArgs> planned = (sender, e) => application.Engine.Apply(IntPtr.Zero);
            EventHandler<ApplyCompleteEventArgs> done = (sender, e) => applied.Set();
            application.PlanComplete += planned;
            application.ApplyComplete += done;

            application.Engine.Plan(action);

            Assert.True(applied.Wait(Patience));
            application.PlanComplete -= planned;
            application.ApplyComplete -= done;
            return percents;
        }

        private Zaldaren.Bootstrapper.Application.ConflictingPackageHandler Handler(InstallerModel model, Conflicts conflicts) =>
            new Zaldaren.Bootstrapper.Application.ConflictingPackageHandler(new Logger(engine), model, conflicts);

        /// <summary>The model of the started application's command.</summary>
        private InstallerModel NewModel() => new InstallerModel(new BootstrapperCommandWrapper(application.Command), engine, null, null, null, null, null);

        /// <summary>A model whose command line is given (BootstrapperCore splits Burn's through shell32, which Mono lacks).</summary>
        private InstallerModel NewModel(Display display, params string[] arguments) => new InstallerModel(new CommandLine(display, arguments), engine, null, null, null, null, null);

        private sealed class CommandLine : IBootstrapperCommand
        {
            private readonly string[] arguments;

            public CommandLine(Display display, string[] arguments)
            {
                Display = display;
                this.arguments = arguments;
            }

            public Display Display { get; }

            public LaunchAction Action => LaunchAction.Install;

            public RelationType Relation => RelationType.None;

            public string[] GetCommandLineArgs() => arguments;
        }

        private sealed class MainViewModelDouble : IMainViewModel
        {
            public ITitleBarViewModel TitleBar => null;

            public LaunchAction ActionToTake => LaunchAction.Install;

            public InstallState State { get; set; } = InstallState.Applying;

            public ITheme Theme => null;

            public void Cancel() => throw new NotSupportedException();

            public void Close() => throw new NotSupportedException();
        }

        /// <summary>The machine's processes: the program, while running, is one other than the setup's own (pid 1).</summary>
        private sealed class Processes : IProcessFactory
        {
            public bool Running { get; set; }

            public void StartNew(string filePath, string arguments) => throw new NotSupportedException();

            public void StartNewNonElevated(string filePath, string arguments) => throw new NotSupportedException();

            public IProcess GetCurrentProcess() => new ProcessWrapper(System.Diagnostics.Process.GetCurrentProcess());

            public IEnumerable<IProcess> GetProcessesByName(string name) =>
                Running ? new IProcess[] { new ProcessWrapper(System.Diagnostics.Process.GetProcessById(1)) } : new IProcess[0];
        }

        private sealed class Conflicts : IConflictingPackageHandler
        {
            public bool Detected { get; set; }

            public bool Removable { get; set; }

            public bool Fails { get; set; }

            public List<InstallerDisplay> Uninstalls { get; } = new List<InstallerDisplay>();

            public bool Detect() => Detected;

            public bool CanUninstall() => Removable;

            public void Uninstall(InstallerDisplay display)
            {
                if (Fails)
                {
                    throw new PackageUninstallException("msiexec returned 1603");
                }

                Uninstalls.Add(display);
            }
        }

        private sealed class Downgrades : IDowngradePackageHandler
        {
            public bool Eligible { get; set; }

            public int Asked { get; private set; }

            public bool IsDowngradeEligible()
            {
                Asked++;
                return Eligible;
            }

            public void UninstallForDowngrade() => throw new NotSupportedException();
        }

        private sealed class Launcher : IProcessLauncher
        {
            public int Launches { get; private set; }

            public bool Fails { get; set; }

            public void Launch()
            {
                Launches++;
                if (Fails)
                {
                    throw new InvalidOperationException("no install folder");
                }
            }
        }

        private sealed class Dispatcher : IDispatcher
        {
            public int Shutdowns { get; private set; }

            public void InvokeShutdown() => Shutdowns++;

            public void Invoke(Action callback) => callback();
        }
    }
}
