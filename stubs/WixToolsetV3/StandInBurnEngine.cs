// Stand-in for the WiX v3 Burn engine, a host program that is not here. It implements the engine
// interface that the wix package's BootstrapperCore.dll wraps (IBootstrapperEngine): it keeps the
// bundle's variables, its packages and the related bundles found on the machine, and answers Detect,
// Plan and Apply as Burn does: each returns at once and the engine's own thread calls the
// application's callbacks, one request after another, in Burn's order. It
// installs nothing: Apply reports each planned package cached and executed and records its new state.
// Run starts an application with it from a command line, as Burn does, and waits for its Quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Microsoft.Tools.WindowsInstallerXml.Bootstrapper
{
    public sealed class StandInBurnEngine : MarshalByRefObject, IBootstrapperEngine, IDisposable
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_INSTALL_USEREXIT): what a cancelled phase completes with.</summary>
        public const int UserExit = unchecked((int)0x80070642);

        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        private readonly ManualResetEventSlim quit = new ManualResetEventSlim();
        private readonly Dictionary<string, RequestState> plannedBundles = new Dictionary<string, RequestState>(StringComparer.Ordinal);
        private readonly List<KeyValuePair<string, ActionState>> plannedPackages = new List<KeyValuePair<string, ActionState>>();
        private readonly BlockingCollection<Action> requests = new BlockingCollection<Action>();
        private IBootstrapperApplication application;

        public StandInBurnEngine()
        {
            new Thread(() =>
            {
                foreach (var request in requests.GetConsumingEnumerable())
                {
                    request();
                }
            }) { IsBackground = true, Name = "Burn engine (stand-in)" }.Start();

            if (Environment.Is64BitOperatingSystem)
            {
                Variables["VersionNT64"] = Engine.VersionToLong(Environment.OSVersion.Version);
            }
        }

        /// <summary>The bundle's variables: strings, numbers (long) and versions (Version).</summary>
        public IDictionary<string, object> Variables { get; } = new Dictionary<string, object>(StringComparer.Ordinal);

        /// <summary>The bundle's chain: each package and the state Detect finds it in.</summary>
        public IList<KeyValuePair<string, PackageState>> Packages { get; } = new List<KeyValuePair<string, PackageState>>();

        /// <summary>Bundles found installed: their id, relation and version.</summary>
        public IList<Tuple<string, RelationType, Version>> RelatedBundles { get; } = new List<Tuple<string, RelationType, Version>>();

        public LaunchAction PlannedAction { get; private set; }

        public IList<string> LogLines { get; } = new List<string>();

        public int? ExitCode { get; private set; }

        /// <summary>
        /// Starts the application as Burn does: reads the command line into the command and the
        /// variables (name=value), creates the application through BootstrapperCore's factory (whose
        /// configuration names the application's assembly), starts it and waits for its Quit.
        /// </summary>
        public int Run(params string[] commandLine)
        {
            var created = Create(commandLine);
            created.OnStartup();
            quit.Wait();
            created.OnShutdown();
            return ExitCode.GetValueOrDefault();
        }

        /// <summary>Ends the engine's thread once the requests already made are answered.</summary>
        public void Dispose() => requests.CompleteAdding();

        /// <summary>The first half of Run: the application, created and joined to this engine, not started.</summary>
        public IBootstrapperApplication Create(params string[] commandLine)
        {
            var command = ToCommand(commandLine);
            foreach (var argument in commandLine.Where(a => !IsSwitchLike(a) && a.IndexOf('=') > 0))
            {
                Variables[argument.Substring(0, argument.IndexOf('='))] = argument.Substring(argument.IndexOf('=') + 1);
            }

            application = new BootstrapperApplicationFactory().Create(this, ref command);
            return application;
        }

        public void Detect(IntPtr hwndParent) => requests.Add(DetectRequest);

        public void Plan(LaunchAction action) => requests.Add(() => PlanRequest(action));

        public void Apply(IntPtr hwndParent) => requests.Add(ApplyRequest);

        private void DetectRequest()
        {
            var installed = Packages.Any(p => p.Value == PackageState.Present);
            if (IsCancel(application.OnDetectBegin(installed, Packages.Count)))
            {
                application.OnDetectComplete(UserExit);
                return;
            }

            var bundleVersion = BundleVersion;
            foreach (var bundle in RelatedBundles)
            {
                var operation = bundle.Item2 != RelationType.Upgrade ? RelatedOperation.None
                                : bundle.Item3 > bundleVersion ? RelatedOperation.Downgrade
                                : bundle.Item3 < bundleVersion ? RelatedOperation.MajorUpgrade : RelatedOperation.None;
                if (IsCancel(application.OnDetectRelatedBundle(bundle.Item1, bundle.Item2, string.Empty, true, Engine.VersionToLong(bundle.Item3), operation)))
                {
                    application.OnDetectComplete(UserExit);
                    return;
                }
            }

            foreach (var package in Packages)
            {
                if (IsCancel(application.OnDetectPackageBegin(package.Key)))
                {
                    application.OnDetectComplete(UserExit);
                    return;
                }

                application.OnDetectPackageComplete(package.Key, 0, package.Value);
            }

            application.OnDetectComplete(0);
        }

        private void PlanRequest(LaunchAction action)
        {
            PlannedAction = action;
            plannedBundles.Clear();
            plannedPackages.Clear();
            if (IsCancel(application.OnPlanBegin(Packages.Count)))
            {
                application.OnPlanComplete(UserExit);
                return;
            }

            var bundleVersion = BundleVersion;
            foreach (var bundle in RelatedBundles)
            {
                // Burn removes the older bundles of an upgrade and leaves the others alone, unless
                // the application asks otherwise.
                var state = action != LaunchAction.Uninstall && bundle.Item2 == RelationType.Upgrade && bundle.Item3 < bundleVersion
                            ? RequestState.Absent
                            : RequestState.None;
                if (IsCancel(application.OnPlanRelatedBundle(bundle.Item1, ref state)))
                {
                    application.OnPlanComplete(UserExit);
                    return;
                }

                plannedBundles[bundle.Item1] = state;
            }

            foreach (var package in Packages)
            {
                var requested = action == LaunchAction.Uninstall ? RequestState.Absent
                                : action == LaunchAction.Install || action == LaunchAction.Modify || action == LaunchAction.Repair ? RequestState.Present
                                : RequestState.None;
                if (IsCancel(application.OnPlanPackageBegin(package.Key, ref requested)))
                {
                    application.OnPlanComplete(UserExit);
                    return;
                }

                var execute = requested == RequestState.Present && package.Value != PackageState.Present ? ActionState.Install
                              : (requested == RequestState.Absent || requested == RequestState.ForceAbsent) && package.Value == PackageState.Present ? ActionState.Uninstall
                              : ActionState.None;
                var rollback = execute == ActionState.Install ? ActionState.Uninstall : execute == ActionState.Uninstall ? ActionState.Install : ActionState.None;
                application.OnPlanPackageComplete(package.Key, 0, package.Value, requested, execute, rollback);
                if (execute != ActionState.None)
                {
                    plannedPackages.Add(new KeyValuePair<string, ActionState>(package.Key, execute));
                }
            }

            application.OnPlanComplete(0);
        }

        /// <summary>Register, cache, execute and unregister; progress goes from 0 to 100 per phase.</summary>
        private void ApplyRequest()
        {
            if (IsCancel(application.OnApplyBegin()))
            {
                application.OnApplyComplete(UserExit, ApplyRestart.None);
                return;
            }

            var toCache = plannedPackages.Where(p => p.Value == ActionState.Install).Select(p => p.Key).ToList();
            application.OnApplyPhaseCount(toCache.Count > 0 ? 2 : 1);
            if (IsCancel(application.OnRegisterBegin()))
            {
                application.OnApplyComplete(UserExit, ApplyRestart.None);
                return;
            }

            application.OnRegisterComplete(0);
            var status = Cache(toCache);
            application.OnCacheComplete(status);
            if (status == 0)
            {
                status = Execute();
                application.OnExecuteComplete(status);
            }

            application.OnUnregisterBegin();
            application.OnUnregisterComplete(0);
            application.OnApplyComplete(status, ApplyRestart.None);
        }

        public void Log(LogLevel level, string wzMessage)
        {
            lock (LogLines)
            {
                LogLines.Add(level + ": " + wzMessage);
            }
        }

        public void Quit(int dwExitCode)
        {
            ExitCode = dwExitCode;
            quit.Set();
        }

        public void GetPackageCount(out int pcPackages) => pcPackages = Packages.Count;

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            pllValue = 0;
            if (!Variables.TryGetValue(wzVariable, out var value))
            {
                return E_NOTFOUND;
            }

            switch (value)
            {
                case long number:
                    pllValue = number;
                    return 0;
                case Version version:
                    pllValue = Engine.VersionToLong(version);
                    return 0;
                default:
                    return long.TryParse(value?.ToString(), out pllValue) ? 0 : E_INVALIDARG;
            }
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!Variables.TryGetValue(wzVariable, out var value))
            {
                return E_NOTFOUND;
            }

            var text = value is long version && wzVariable.StartsWith("Version", StringComparison.Ordinal) ? Engine.LongToVersion(version).ToString()
                       : value?.ToString() ?? string.Empty;
            // The buffer holds pcchValue characters with the terminating null; when it is too
            // small, the length it needs comes back.
            if (wzValue == IntPtr.Zero || pcchValue <= text.Length)
            {
                pcchValue = text.Length + 1;
                return E_MOREDATA;
            }

            var characters = (text + "\0").ToCharArray();
            Marshal.Copy(characters, 0, wzValue, characters.Length);
            pcchValue = text.Length;
            return 0;
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            pqwValue = 0;
            if (!Variables.TryGetValue(wzVariable, out var value))
            {
                return E_NOTFOUND;
            }

            switch (value)
            {
                case Version version:
                    pqwValue = Engine.VersionToLong(version);
                    return 0;
                case long number:
                    pqwValue = number;
                    return 0;
                default:
                    if (!Version.TryParse(value?.ToString().TrimStart('v', 'V'), out var parsed))
                    {
                        return E_INVALIDARG;
                    }

                    pqwValue = Engine.VersionToLong(parsed);
                    return 0;
            }
        }

        public void SetVariableNumeric(string wzVariable, long llValue) => Variables[wzVariable] = llValue;

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            if (wzValue == IntPtr.Zero)
            {
                Variables.Remove(wzVariable);
                return;
            }

            Variables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public void SetVariableVersion(string wzVariable, long qwValue) => Variables[wzVariable] = Engine.LongToVersion(qwValue);

        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => CopyOut(wzIn, wzOut, ref pcchOut);

        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => CopyOut(wzIn, wzOut, ref pcchOut);

        public void EvaluateCondition(string wzCondition, out bool pf) =>
            pf = Variables.TryGetValue(wzCondition ?? string.Empty, out var value) && value != null && value.ToString() != "0" && value.ToString().Length > 0;

        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => pnResult = 0;

        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => pnResult = 0;

        public int Elevate(IntPtr hwndParent) => 0;

        public void CloseSplashScreen()
        {
        }

        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash)
        {
        }

        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath)
        {
        }

        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword)
        {
        }

        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) =>
            application.OnLaunchApprovedExeComplete(E_NOTFOUND, 0);

        private Version BundleVersion =>
            Variables.TryGetValue("WixBundleVersion", out _) && GetVariableVersion("WixBundleVersion", out var version) == 0 ? Engine.LongToVersion(version) : new Version(0, 0, 0, 0);

        private int Cache(IList<string> packageIds)
        {
            if (IsCancel(application.OnCacheBegin()))
            {
                return UserExit;
            }

            for (var i = 0; i < packageIds.Count; i++)
            {
                var id = packageIds[i];
                var overall = (i + 1) * 100 / packageIds.Count;
                if (IsCancel(application.OnCachePackageBegin(id, 1, 0))
                    || IsCancel(application.OnCacheAcquireBegin(id, id, CacheOperation.Copy, id))
                    || IsCancel(application.OnCacheAcquireProgress(id, id, 1, 1, overall))
                    || IsCancel(application.OnCacheAcquireComplete(id, id, 0, 0))
                    || IsCancel(application.OnCacheVerifyBegin(id, id))
                    || IsCancel(application.OnCacheVerifyComplete(id, id, 0, 0))
                    || IsCancel(application.OnCachePackageComplete(id, 0, 0)))
                {
                    return UserExit;
                }
            }

            return 0;
        }

        private int Execute()
        {
            if (IsCancel(application.OnExecuteBegin(plannedPackages.Count)))
            {
                return UserExit;
            }

            for (var i = 0; i < plannedPackages.Count; i++)
            {
                var id = plannedPackages[i].Key;
                var overall = (i + 1) * 100 / plannedPackages.Count;
                if (IsCancel(application.OnExecutePackageBegin(id, true))
                    || IsCancel(application.OnExecuteProgress(id, 100, overall))
                    || IsCancel(application.OnProgress(100, overall)))
                {
                    return UserExit;
                }

                var index = Packages.Select(p => p.Key).ToList().IndexOf(id);
                Packages[index] = new KeyValuePair<string, PackageState>(id, plannedPackages[i].Value == ActionState.Install ? PackageState.Present : PackageState.Absent);
                application.OnExecutePackageComplete(id, 0, ApplyRestart.None, 0);
            }

            // The related bundles planned absent are removed with the chain.
            foreach (var removed in plannedBundles.Where(b => b.Value == RequestState.Absent || b.Value == RequestState.ForceAbsent).Select(b => b.Key).ToList())
            {
                RelatedBundles.Remove(RelatedBundles.First(b => b.Item1 == removed));
            }

            return 0;
        }

        private static int CopyOut(string text, StringBuilder buffer, ref int pcchOut)
        {
            if (buffer == null || pcchOut <= text.Length)
            {
                pcchOut = text.Length + 1;
                return E_MOREDATA;
            }

            buffer.Clear().Append(text);
            pcchOut = text.Length;
            return 0;
        }

        private static bool IsCancel(Result result) => result == Result.Cancel || result == Result.Abort;

        private static bool IsSwitchLike(string argument) => argument.StartsWith("-", StringComparison.Ordinal) || argument.StartsWith("/", StringComparison.Ordinal);

        private static bool IsSwitch(string argument, params string[] names) =>
            IsSwitchLike(argument) && names.Any(name => string.Equals(argument.Substring(1), name, StringComparison.OrdinalIgnoreCase));

        /// <summary>The command as Burn hands it over (BOOTSTRAPPER_COMMAND), marshalled into BootstrapperCore's struct.</summary>
        private static Command ToCommand(string[] commandLine)
        {
            var native = new NativeCommand
            {
                action = commandLine.Any(a => IsSwitch(a, "uninstall")) ? LaunchAction.Uninstall
                         : commandLine.Any(a => IsSwitch(a, "repair")) ? LaunchAction.Repair
                         : commandLine.Any(a => IsSwitch(a, "modify")) ? LaunchAction.Modify
                         : commandLine.Any(a => IsSwitch(a, "layout")) ? LaunchAction.Layout : LaunchAction.Install,
                display = commandLine.Any(a => IsSwitch(a, "quiet", "q", "silent", "s")) ? Display.None
                          : commandLine.Any(a => IsSwitch(a, "passive")) ? Display.Passive : Display.Full,
                restart = commandLine.Any(a => IsSwitch(a, "norestart")) ? Restart.Never : Restart.Prompt,
                wzCommandLine = string.Join(" ", commandLine.Where(a => !IsSwitchLike(a)).Select(a => a.IndexOf(' ') >= 0 ? "\"" + a + "\"" : a)),
                nCmdShow = 1,
                relation = RelationType.None
            };
            var buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeCommand)));
            try
            {
                Marshal.StructureToPtr(native, buffer, false);
                var command = (Command)Marshal.PtrToStructure(buffer, typeof(Command));
                Marshal.DestroyStructure(buffer, typeof(NativeCommand));
                return command;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        private struct NativeCommand
        {
            [MarshalAs(UnmanagedType.U4)] public LaunchAction action;
            [MarshalAs(UnmanagedType.U4)] public Display display;
            [MarshalAs(UnmanagedType.U4)] public Restart restart;
            [MarshalAs(UnmanagedType.LPWStr)] public string wzCommandLine;
            [MarshalAs(UnmanagedType.I4)] public int nCmdShow;
            [MarshalAs(UnmanagedType.U4)] public ResumeType resume;
            public IntPtr hwndSplashScreen;
            [MarshalAs(UnmanagedType.I4)] public RelationType relation;
            [MarshalAs(UnmanagedType.Bool)] public bool passthrough;
            [MarshalAs(UnmanagedType.LPWStr)] public string wzLayoutDirectory;
        }
    }
}
