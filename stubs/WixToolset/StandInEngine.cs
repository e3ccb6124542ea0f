// Stand-in for the WiX v5 Burn engine, a host program that is not here. It keeps the bundle's
// variables, the packages and related bundles it is told of, and answers Detect, Plan and Apply by
// raising the matching callbacks on the application, on the calling thread, in Burn's order. It
// installs nothing: Apply reports each package cached and executed and records its new state.
// ManagedBootstrapperApplication.Run starts an application with it, as Burn would, from this process's
// command line, with the bundle and the machine's state read from the file that WIX_STANDIN_BUNDLE
// names; the process ends with the exit code the application hands to Quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WixToolset.BootstrapperApplicationApi
{
    public sealed class StandInEngine : IEngine
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_INSTALL_USEREXIT): what a cancelled phase completes with.</summary>
        public const int UserExit = unchecked((int)0x80070642);

        private readonly BootstrapperApplication application;

        public StandInEngine(BootstrapperApplication application)
        {
            this.application = application;
            if (Environment.Is64BitOperatingSystem)
            {
                Variables["VersionNT64"] = Environment.OSVersion.Version.ToString();
            }
        }

        public IDictionary<string, string> Variables { get; } = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>The bundle's packages and the state Detect finds each in.</summary>
        public IList<KeyValuePair<string, PackageState>> Packages { get; } = new List<KeyValuePair<string, PackageState>>();

        /// <summary>Bundles found installed: their code, relation and version.</summary>
        public IList<Tuple<string, RelationType, string>> RelatedBundles { get; } = new List<Tuple<string, RelationType, string>>();

        public LaunchAction PlannedAction { get; private set; }

        /// <summary>Related bundles that the application planned for removal.</summary>
        public IList<string> BundlesPlannedAbsent { get; } = new List<string>();

        public IList<string> LogLines { get; } = new List<string>();

        public int? ExitCode { get; private set; }

        public bool ContainsVariable(string name) => Variables.ContainsKey(name);

        public string GetVariableString(string name) =>
            Variables.TryGetValue(name, out var value) ? value : throw new KeyNotFoundException("Variable not found: " + name);

        public bool TryGetStringVariable(string name, out string value) => Variables.TryGetValue(name, out value);

        public string GetVariableVersion(string name) => GetVariableString(name);

        public void SetVariableString(string name, string value, bool formatted) => Variables[name] = value;

        public int CompareVersions(string version1, string version2) => ParseVersion(version1).CompareTo(ParseVersion(version2));

        public void Detect(IntPtr hwndParent)
        {
            var begin = new DetectBeginEventArgs();
            application.Raise(begin);
            if (begin.Cancel)
            {
                application.Raise(new DetectCompleteEventArgs(UserExit));
                return;
            }

            foreach (var bundle in RelatedBundles)
            {
                application.Raise(new DetectRelatedBundleEventArgs(bundle.Item1, bundle.Item2, bundle.Item3));
            }

            foreach (var package in Packages)
            {
                application.Raise(new DetectPackageCompleteEventArgs(package.Key, 0, package.Value));
            }

            application.Raise(new DetectCompleteEventArgs(0));
        }

        public void Plan(LaunchAction action)
        {
            PlannedAction = action;
            BundlesPlannedAbsent.Clear();
            var begin = new PlanBeginEventArgs();
            application.Raise(begin);
            if (begin.Cancel)
            {
                application.Raise(new PlanCompleteEventArgs(UserExit));
                return;
            }

            foreach (var bundle in RelatedBundles)
            {
                // Burn leaves related bundles alone unless the application asks otherwise.
                var planned = new PlanRelatedBundleEventArgs(bundle.Item1, RequestState.None);
                application.Raise(planned);
                if (planned.State == RequestState.Absent)
                {
                    BundlesPlannedAbsent.Add(bundle.Item1);
                }
            }

            foreach (var package in Packages)
            {
                application.Raise(new PlanPackageBeginEventArgs(package.Key));
            }

            application.Raise(new PlanCompleteEventArgs(0));
        }

        /// <summary>Two phases, cache then execute, each reported from 0 to 100 per package.</summary>
        public void Apply(IntPtr hwndParent)
        {
            var begin = new ApplyBeginEventArgs(2);
            application.Raise(begin);
            if (begin.Cancel)
            {
                application.Raise(new ApplyCompleteEventArgs(UserExit));
                return;
            }

            var count = Math.Max(Packages.Count, 1);
            var cacheBegin = new CacheBeginEventArgs();
            application.Raise(cacheBegin);
            for (var i = 0; i < Packages.Count && !cacheBegin.Cancel; i++)
            {
                var progress = new CacheAcquireProgressEventArgs((i + 1) * 100 / count);
                application.Raise(progress);
                cacheBegin.Cancel = progress.Cancel;
            }

            if (cacheBegin.Cancel)
            {
                application.Raise(new ApplyCompleteEventArgs(UserExit));
                return;
            }

            application.Raise(new CacheCompleteEventArgs(0));
            var executeBegin = new ExecuteBeginEventArgs();
            application.Raise(executeBegin);
            for (var i = 0; i < Packages.Count && !executeBegin.Cancel; i++)
            {
                var packageBegin = new ExecutePackageBeginEventArgs(Packages[i].Key);
                application.Raise(packageBegin);
                var progress = new ExecuteProgressEventArgs(Packages[i].Key, (i + 1) * 100 / count);
                application.Raise(progress);
                executeBegin.Cancel = packageBegin.Cancel || progress.Cancel;
                if (!executeBegin.Cancel && (PlannedAction == LaunchAction.Uninstall || PlannedAction == LaunchAction.Install))
                {
                    Packages[i] = new KeyValuePair<string, PackageState>(Packages[i].Key, PlannedAction == LaunchAction.Uninstall ? PackageState.Absent : PackageState.Present);
                }
            }

            if (!executeBegin.Cancel)
            {
                foreach (var removed in BundlesPlannedAbsent)
                {
                    RelatedBundles.Remove(RelatedBundles.First(bundle => bundle.Item1 == removed));
                }
            }

            application.Raise(new ApplyCompleteEventArgs(executeBegin.Cancel ? UserExit : 0));
        }

        public void Log(LogLevel level, string message)
        {
            lock (LogLines)
            {
                LogLines.Add(level + ": " + message);
            }
        }

        public int SendEmbeddedProgress(int progressPercentage, int overallPercentage) => 0;

        public void Quit(int exitCode) => ExitCode = exitCode;

        /// <summary>
        /// Reads a bundle file: one "Variable name=value", "Package id State" or "RelatedBundle code
        /// Relation version" a line.
        /// </summary>
        public void Load(string path)
        {
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                var parts = line.Split(new[] { ' ' }, 2);
                var fields = parts.Length > 1 ? parts[1].Split(' ') : new string[0];
                switch (parts[0])
                {
                    case "Variable" when parts.Length > 1 && parts[1].IndexOf('=') > 0:
                        Variables[parts[1].Substring(0, parts[1].IndexOf('='))] = parts[1].Substring(parts[1].IndexOf('=') + 1);
                        break;
                    case "Package" when fields.Length == 2:
                        Packages.Add(new KeyValuePair<string, PackageState>(fields[0], (PackageState)Enum.Parse(typeof(PackageState), fields[1])));
                        break;
                    case "RelatedBundle" when fields.Length == 3:
                        RelatedBundles.Add(Tuple.Create(fields[0], (RelationType)Enum.Parse(typeof(RelationType), fields[1]), fields[2]));
                        break;
                    default:
                        throw new FormatException("Not a bundle line: " + line);
                }
            }
        }

        /// <summary>Writes the packages' and related bundles' states back into the bundle file.</summary>
        public void Save(string path)
        {
            var variables = File.ReadAllLines(path).Where(l => l.Trim().StartsWith("Variable ", StringComparison.Ordinal));
            File.WriteAllLines(path, variables.Concat(Packages.Select(p => "Package " + p.Key + " " + p.Value))
                                              .Concat(RelatedBundles.Select(b => "RelatedBundle " + b.Item1 + " " + b.Item2 + " " + b.Item3)));
        }

        private static Version ParseVersion(string version) =>
            Version.TryParse(version?.TrimStart('v', 'V'), out var parsed) ? parsed : new Version(0, 0);
    }

    /// <summary>The command line, read as Burn reads it: -uninstall, -quiet, -passive and name=value.</summary>
    public sealed class StandInCommand : IBootstrapperCommand, IMbaCommand
    {
        private readonly string[] arguments;

        public StandInCommand(string[] arguments)
        {
            this.arguments = arguments;
            Action = arguments.Any(a => IsSwitch(a, "uninstall")) ? LaunchAction.Uninstall : LaunchAction.Install;
            Display = arguments.Any(a => IsSwitch(a, "quiet") || IsSwitch(a, "q") || IsSwitch(a, "silent")) ? Display.None
                      : arguments.Any(a => IsSwitch(a, "passive")) ? Display.Passive : Display.Full;
            Variables = arguments.Where(a => !IsSwitchLike(a) && a.IndexOf('=') > 0)
                                 .Select(a => new KeyValuePair<string, string>(a.Substring(0, a.IndexOf('=')), a.Substring(a.IndexOf('=') + 1)))
                                 .ToArray();
            UnknownCommandLineArgs = arguments.Where(a => !IsSwitchLike(a) && a.IndexOf('=') <= 0).ToArray();
        }

        public LaunchAction Action { get; }

        public Display Display { get; }

        public RelationType Relation => RelationType.None;

        public string CommandLine => string.Join(" ", arguments);

        public string[] UnknownCommandLineArgs { get; }

        public KeyValuePair<string, string>[] Variables { get; }

        public IMbaCommand ParseCommandLine() => this;

        private static bool IsSwitchLike(string argument) => argument.StartsWith("-", StringComparison.Ordinal) || argument.StartsWith("/", StringComparison.Ordinal);

        private static bool IsSwitch(string argument, string name) =>
            IsSwitchLike(argument) && string.Equals(argument.Substring(1), name, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Starts a bootstrapper application as the engine would.</summary>
    public static class ManagedBootstrapperApplication
    {
        public static void Run(IBootstrapperApplication application)
        {
            var engine = new StandInEngine((BootstrapperApplication)application);
            var bundle = Environment.GetEnvironmentVariable("WIX_STANDIN_BUNDLE");
            if (!string.IsNullOrEmpty(bundle))
            {
                engine.Load(bundle);
            }

            var command = new StandInCommand(Environment.GetCommandLineArgs().Skip(1).ToArray());
            // Burn sets the bundle's variables that the command line names.
            foreach (var variable in command.Variables.Where(v => engine.Variables.ContainsKey(v.Key)))
            {
                engine.Variables[variable.Key] = variable.Value;
            }

            application.Create(engine, command);
            application.Run();
            if (!string.IsNullOrEmpty(bundle))
            {
                engine.Save(bundle);
            }

            // The engine's process ends with the application's result.
            Environment.Exit(engine.ExitCode.GetValueOrDefault());
        }
    }
}
