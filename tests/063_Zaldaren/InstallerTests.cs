using System;
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;
using Zaldaren.Bootstrapper.Application;
using Zaldaren.Bootstrapper.Application.ViewModels;
using Zaldaren.Desktop.InstalledPackages;
using IBootstrapperApplication = Zaldaren.Bootstrapper.Application.IBootstrapperApplication;
using IConflictingPackageHandler = Zaldaren.Desktop.InstalledPackages.IConflictingPackageHandler;
using InstallerModel = Zaldaren.Bootstrapper.Application.Models.Model;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;

namespace Zaldaren.Tests.Bootstrapper
{
    /// <summary>
    /// The WiX v3 installer UI (063): its progress, conflict handling, progress service and finish
    /// command, driven through the application's own engine seams (IEngine, IBootstrapperApplication),
    /// which a Burn stand-in plays here with the WiX v3 event arguments.
    /// </summary>
    public class InstallerTests
    {
        private readonly Burn burn = new Burn();

        [Fact]
        public void Install_progress_averages_cache_and_execute_and_uninstall_counts_execute_only()
        {
            var install = Percents(LaunchAction.Install);
            var uninstall = Percents(LaunchAction.Uninstall);

            burn.CacheAcquire(60);
            burn.CacheComplete();
            burn.Execute(40);

            Assert.Equal(new[] { 30, 50, 70 }, install);
            Assert.Equal(new[] { 0, 0, 40 }, uninstall);
        }

        [Fact]
        public void Conflicting_packages_are_removed_silently_only_when_the_installer_is_not_interactive()
        {
            var conflicts = new Conflicts { Detected = true, Removable = true };

            Assert.False(Handler(Display.Full, conflicts).HandleConflictingPackages());
            Assert.Empty(conflicts.Uninstalls);

            Assert.True(Handler(Display.Passive, conflicts).HandleConflictingPackages());
            Assert.Equal(InstallerDisplay.Silent, Assert.Single(conflicts.Uninstalls));
        }

        [Fact]
        public void Conflicts_that_cannot_be_removed_or_fail_to_uninstall_stop_the_install()
        {
            Assert.False(Handler(Display.None, new Conflicts { Detected = true }).CanHandleConflictingPackages());
            Assert.False(Handler(Display.None, new Conflicts { Detected = true, Removable = true, Fails = true }).HandleConflictingPackages());
            Assert.True(Handler(Display.Full, new Conflicts()).HandleConflictingPackages());
        }

        [Fact]
        public void Progress_is_reported_only_to_an_absolute_endpoint_named_on_the_command_line()
        {
            using var reporter = new ProgressReporter(burn, LaunchAction.Install);
            var named = NewModel("-passive", "ProgressServiceEndpoint=net.pipe://localhost/Progress");

            Assert.True(named.CanReportProgress);
            Assert.Equal(new Uri("net.pipe://localhost/Progress"), named.ProgressServiceEndpoint);
            Assert.False(NewModel("ProgressServiceEndpoint=Progress").CanReportProgress);
            Assert.Null(new ProgressServiceClientFactory(NewModel("-quiet"), null).Create(reporter));
        }

        [Fact]
        public void Finishing_starts_the_product_unless_it_was_uninstalled_and_always_shuts_down()
        {
            var launcher = new Launcher();
            var dispatcher = new Dispatcher();
            var logger = new Logger(burn);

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

        private List<int> Percents(LaunchAction action)
        {
            var percents = new List<int>();
            new ProgressReporter(burn, action).ProgressUpdated += (sender, e) => percents.Add(e.ProgressPercent);
            return percents;
        }

        private Zaldaren.Bootstrapper.Application.ConflictingPackageHandler Handler(Display display, Conflicts conflicts) =>
            new Zaldaren.Bootstrapper.Application.ConflictingPackageHandler(new Logger(burn), NewModel(display), conflicts);

        private InstallerModel NewModel(Display display) => new InstallerModel(new CommandLine(display, new string[0]), burn, null, null, null, null, null);

        private InstallerModel NewModel(params string[] arguments) => new InstallerModel(new CommandLine(Display.Full, arguments), burn, null, null, null, null, null);

        /// <summary>Burn's side: variables, log, and the progress callbacks it raises.</summary>
        private sealed class Burn : IEngine, IBootstrapperApplication
        {
            public List<string> LogLines { get; } = new List<string>();

            public IEngineVariables<string> StringVariables => null;

            public IEngineVariables<long> NumericVariables => null;

            public Command Command => default;

            public void CacheAcquire(int overallPercentage) => CacheAcquireProgress?.Invoke(this, new CacheAcquireProgressEventArgs("Storyline.msi", "cab1", overallPercentage, 100, overallPercentage));

            public void CacheComplete() => CacheCompleteEvent?.Invoke(this, new CacheCompleteEventArgs(0));

            public void Execute(int overallPercentage) => ExecuteProgress?.Invoke(this, new ExecuteProgressEventArgs("Storyline.msi", overallPercentage, overallPercentage));

            public void Plan(LaunchAction action) => throw new NotSupportedException();

            public void Apply(IntPtr hWnd) => throw new NotSupportedException();

            public void Log(LogLevel logLevel, string message) => LogLines.Add(logLevel + ": " + message);

            public int SendEmbeddedProgress(int progressPercentage, int overallPercentage) => 0;

            private event EventHandler<CacheCompleteEventArgs> CacheCompleteEvent;

            event EventHandler<CacheCompleteEventArgs> IBootstrapperApplication.CacheComplete
            {
                add => CacheCompleteEvent += value;
                remove => CacheCompleteEvent -= value;
            }

            public event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;
            public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
            public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
            public event EventHandler<DetectCompleteEventArgs> DetectComplete;
            public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
            public event EventHandler<ResolveSourceEventArgs> ResolveSource;
            public event EventHandler<PlanCompleteEventArgs> PlanComplete;
            public event EventHandler<ApplyBeginEventArgs> ApplyBegin;
            public event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
            public event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin;
            public event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;
            public event EventHandler<PlanBeginEventArgs> PlanBegin;
            public event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage;
            public event EventHandler<ProgressEventArgs> Progress;
        }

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
