using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ElbeLia.Bootstrapper.Application;
using ElbeLia.Bootstrapper.Application.ViewModels;
using WixToolset.BootstrapperApplicationApi;
using Xunit;
using Zaldaren.CustomActions;

namespace Zaldaren.Tests.BootstrapperV5
{
    /// <summary>
    /// The WiX v5 installer UI's (039) model and engine-driven view models, run by the engine
    /// stand-in. Its main view model and pages with WPF types do not load under Mono.
    /// </summary>
    public class InstallerFlowTests
    {
        private const string SettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Zaldaren\Common\Settings";

        private readonly Application application = new Application();
        private readonly StandInEngine engine;
        private readonly Registry registry = new Registry();

        public InstallerFlowTests()
        {
            engine = new StandInEngine(application);
            engine.Variables["ApplicationName"] = "Storyline";
            engine.Variables["PackageFileName"] = "Storyline.msi";
            engine.Variables["ProcessNames"] = "Storyline";
            engine.Packages.Add(new KeyValuePair<string, PackageState>("Storyline.msi", PackageState.Absent));
        }

        [Fact]
        public void Downgrade_removes_only_the_newer_bundles_and_resumes_with_the_apply_status()
        {
            engine.RelatedBundles.Add(Tuple.Create("{NEWER}", RelationType.Upgrade, "4.0"));
            engine.RelatedBundles.Add(Tuple.Create("{OTHER}", RelationType.Addon, "3.0"));
            var mainViewModel = new MainViewModelDouble();
            mainViewModel.DowngradeBundleCodes.Add("{NEWER}");
            using var progressReporter = new ProgressReporter(application);
            var downgrade = new DowngradeViewModel(application, engine, mainViewModel, NewModel(), progressReporter);

            downgrade.OnDetectComplete(new DetectCompleteEventArgs(0), LaunchAction.Uninstall);

            Assert.Equal(LaunchAction.Uninstall, engine.PlannedAction);
            Assert.Equal(new[] { "{NEWER}" }, engine.BundlesPlannedAbsent);
            Assert.Equal(new[] { 0 }, mainViewModel.ResumedStatuses);
            Assert.Equal(100, downgrade.Progress);

            // Its handlers came off: a later plan of the main flow does not resume again.
            engine.Plan(LaunchAction.Install);
            Assert.Single(mainViewModel.ResumedStatuses);
        }

        [Fact]
        public void Downgrade_cancelled_in_planning_resumes_with_the_failure_and_applies_nothing()
        {
            var mainViewModel = new MainViewModelDouble();
            using var progressReporter = new ProgressReporter(application);
            var downgrade = new DowngradeViewModel(application, engine, mainViewModel, NewModel(), progressReporter);
            var applied = false;
            application.PlanBegin += (sender, e) => e.Cancel = true;
            application.ApplyBegin += (sender, e) => applied = true;

            downgrade.OnDetectComplete(new DetectCompleteEventArgs(0), LaunchAction.Uninstall);

            Assert.Equal(new[] { StandInEngine.UserExit }, mainViewModel.ResumedStatuses);
            Assert.False(applied);
        }

        [Fact]
        public void Progress_averages_the_cache_and_execute_phases_and_starts_again_on_each_apply()
        {
            engine.Packages.Add(new KeyValuePair<string, PackageState>("Runtime.msi", PackageState.Absent));
            using var progressReporter = new ProgressReporter(application);
            var percents = new List<int>();
            progressReporter.ProgressUpdated += (sender, e) => percents.Add(e.ProgressPercent);

            engine.Apply(IntPtr.Zero);
            Assert.Equal(new[] { 25, 50, 50, 75, 100 }, percents);

            percents.Clear();
            engine.Apply(IntPtr.Zero);
            Assert.Equal(25, percents.First());
        }

        [Fact]
        public void Command_line_sets_a_supported_culture_the_folder_and_the_service_version()
        {
            var culture = NewOptions("Culture=fr-FR", "InstallFolder=Apps", "InstallerServiceVersion= 2.1 ").Culture;

            Assert.Equal("fr-FR", culture);
            Assert.Equal(Path.Combine(Environment.CurrentDirectory, "Apps"), engine.Variables["InstallFolder"]);
            Assert.Equal("2.1", engine.Variables["InstallerServiceVersion"]);
        }

        [Fact]
        public void Command_line_values_that_are_blank_or_not_supported_leave_the_variables_alone()
        {
            var options = NewOptions("culture=FR-fr", "InstallFolder=", "InstallerServiceVersion=  ");

            Assert.Null(options.Culture);
            Assert.False(engine.ContainsVariable("InstallFolder"));
            Assert.False(engine.ContainsVariable("InstallerServiceVersion"));
        }

        [Fact]
        public void With_a_service_version_an_x64_install_folder_becomes_64_bit()
        {
            engine.Variables["InstallFolder"] = @"C:\Program Files\Storyline X64";

            NewOptions("InstallerServiceVersion=2.1");

            Assert.Equal(@"C:\Program Files\Storyline 64-bit", engine.Variables["InstallFolder"]);
        }

        [Fact]
        public void A_saved_culture_that_is_not_supported_is_replaced_by_the_default()
        {
            registry.Values[SettingsKey + "|CurrentUICulture"] = "fr-fr";

            var options = NewOptions("Culture=de-DE");

            Assert.Equal(SupportedCultures.DefaultCulture.Name, options.Culture);
        }

        [Fact]
        public void Launch_processes_pair_the_three_lists_by_position_up_to_the_shortest()
        {
            engine.Variables["LaunchProcessInstallLocationRegistryKeys"] = @"HKLM\A;HKLM\B;HKLM\C";
            engine.Variables["LaunchProcessInstallLocationRegistryNames"] = "InstallDir;Path";
            engine.Variables["LaunchProcessNames"] = "a.exe;b.exe;c.exe";

            var properties = new InstallProperties(engine, new Logger(engine));

            Assert.Equal(new[] { "a.exe", "b.exe" }, properties.LaunchProcesses.Select(process => process.ProcessName));
            Assert.Equal(@"HKLM\B", properties.LaunchProcesses.Last().InstallLocationRegistryKeyPath);
        }

        [Fact]
        public void A_failed_install_shows_the_message_registered_for_its_code_else_the_general_failure()
        {
            var model = NewModel();
            model.FinalResult = StandInEngine.UserExit;

            var known = (FinishedViewModel)FinishedViewModel.CreateInstallationComplete(LaunchAction.Install, model, null);
            model.FinalResult = 1;
            var unknown = (FinishedViewModel)FinishedViewModel.CreateInstallationComplete(LaunchAction.Install, model, null);

            Assert.Equal("Error 0x80070642", known.Message);
            Assert.Equal("Error -2147023294", known.ErrorNumber);
            Assert.Equal("Install failure message Storyline", unknown.Message);
            Assert.Throws<ArgumentOutOfRangeException>(() => FinishedViewModel.CreateInstallationComplete(LaunchAction.Repair, model, null));
        }

        /// <summary>
        /// The uninstall page the main view model asks its factory for: while the program runs its command
        /// warns (063's MainView shows the warning in a message window, read, not run, here); once the
        /// program has closed, it plans the uninstall.
        /// </summary>
        [Fact]
        public void Uninstall_warns_while_the_program_runs_and_plans_once_it_has_closed()
        {
            var processes = new Processes { Running = true };
            var pages = new ViewModelFactory(NewModel(processes), null, new SystemSoundsWrapper(), new DelegateCommandFactory(), null, null);
            var uninstall = (UninstallViewModel)pages.CreateUninstall(new MainViewModelDouble());
            var warnings = new List<string>();
            uninstall.OnShowWarning += (sender, e) => warnings.Add(e.WarningMessage);

            uninstall.UninstallCommand.Execute(null);
            Assert.Equal("Application running Storyline", Assert.Single(warnings));
            Assert.NotEqual(LaunchAction.Uninstall, engine.PlannedAction);

            processes.Running = false;
            uninstall.UninstallCommand.Execute(null);
            Assert.Single(warnings);
            Assert.Equal(LaunchAction.Uninstall, engine.PlannedAction);
        }

        private InstallOptions NewOptions(params string[] commandLine) =>
            new InstallOptions(new StandInCommand(commandLine), new EnvironmentDouble(), Cultures(), engine, registry);

        private ElbeLia.Bootstrapper.Application.Models.Model NewModel(IProcessFactory processes = null)
        {
            var logger = new Logger(engine);
            var command = new StandInCommand(new[] { "-quiet" });
            return new ElbeLia.Bootstrapper.Application.Models.Model(command, engine, new InstallProperties(engine, logger), processes ?? new ProcessFactory(logger), Cultures(),
                             new ErrorMessageFactory().Create(), NewOptions());
        }

        private static IEnumerable<ICultureInfo> Cultures() =>
            SupportedCultures.All.Select(culture => (ICultureInfo)new CultureInfoWrapper(culture)).ToList();

        private sealed class Application : BootstrapperApplication
        {
            protected override void Run()
            {
            }
        }

        private sealed class EnvironmentDouble : IEnvironment
        {
            public bool Is64BitOperatingSystem => true;

            public string CurrentDirectory => Environment.CurrentDirectory;
        }

        private sealed class Registry : INonVirtualizedRegistry
        {
            public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

            public object GetValue(string keyName, string valueName, object defaultValue) =>
                Values.TryGetValue(keyName + "|" + valueName, out var value) ? value : defaultValue;

            public void SetValue(string keyName, string valueName, object value) => Values[keyName + "|" + valueName] = value;

            public string[] GetValueNames(string keyName) => throw new NotSupportedException();

            public void DeleteKeyTree(string keyName) => throw new NotSupportedException();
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

        private sealed class MainViewModelDouble : IMainViewModel
        {
            public List<int> ResumedStatuses { get; } = new List<int>();

            public HashSet<string> DowngradeBundleCodes { get; } = new HashSet<string>();

            public void ResumeFromDowngrade(int status) => ResumedStatuses.Add(status);

            public ITitleBarViewModel TitleBar => null;

            public IViewModelBase ContentViewModel => null;

            public LaunchAction ActionToTake => LaunchAction.Uninstall;

            public InstallState State => InstallState.DetectedNewer;

            public ITheme Theme => null;

            public void Detect() => throw new NotSupportedException();

            public void Cancel() => throw new NotSupportedException();

            public void Close() => throw new NotSupportedException();
        }
    }
}
