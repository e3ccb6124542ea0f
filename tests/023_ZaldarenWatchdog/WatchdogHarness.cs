// These tests run the watchdog program (023's exe): the test project compiles them once it references
// that exe and defines ZALDAREN_WATCHDOG_EXE.
#if ZALDAREN_WATCHDOG_EXE
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Zaldaren.WatchdogClient;

namespace Zaldaren.Tests.Watchdog
{
    /// <summary>
    /// Runs the real watchdog program (Zaldaren.Watchdog.exe beside the tests) as its own process,
    /// driven by 024's WatchdogClient over its real pipe channel. The watched parent is this test
    /// process, or a stand-in parent process that a test can end.
    /// </summary>
    internal sealed class WatchdogHarness : IDisposable
    {
        public static readonly string ExecutablePath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WatchdogConstants.WatchdogExecutableName);

        private readonly string root = Path.Combine(Path.GetTempPath(), "watchdog-test-" + Guid.NewGuid().ToString("N"));

        public WatchdogHarness(bool standInParent = false)
        {
            Directory.CreateDirectory(LogsPath);
            Directory.CreateDirectory(DataHome);
            if (standInParent)
            {
                Parent = Process.Start(new ProcessStartInfo("sleep", "300") { UseShellExecute = false });
            }

            // The watchdog looks for Windows Error Reporting dumps under LocalApplicationData,
            // which Mono takes from XDG_DATA_HOME.
            Runner = new ChildProcessRunner(Parent?.Id);
            Runner.Environment["XDG_DATA_HOME"] = DataHome;
            Channel = new WatchdogPipeChannel();
            Client = new Zaldaren.WatchdogClient.WatchdogClient(
                Runner, Channel, ExecutablePath, new TestLogsDirectory(LogsPath), new LoggerConfiguration().WriteTo.Sink(Log).CreateLogger());
        }

        public string LogsPath => Path.Combine(root, "logs");

        public string DataHome => Path.Combine(root, "data");

        public string CrashDumpsPath => Path.Combine(DataHome, "CrashDumps");

        public Process? Parent { get; }

        public ChildProcessRunner Runner { get; }

        public WatchdogPipeChannel Channel { get; }

        public Zaldaren.WatchdogClient.WatchdogClient Client { get; }

        public CollectingSink Log { get; } = new();

        /// <summary>
        /// Starts the client on a thread whose synchronization context runs nothing after the
        /// start, as a UI thread that stopped pumping: heartbeats stop after the first one.
        /// </summary>
        public void StartWithStalledHeartbeats()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new StalledSynchronizationContext());
            try
            {
                Client.Start();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        public void SendContext() =>
            Client.SendContext(new TestChannelInformation(), new TestIdentification(), new WatchdogUploadSettings { IsEnabled = true });

        /// <summary>Waits for a file in the logs directory whose text contains <paramref name="text"/>.</summary>
        public string? WaitForLogFileContaining(string text, TimeSpan timeout)
        {
            var stopwatch = Stopwatch.StartNew();
            while (stopwatch.Elapsed < timeout)
            {
                foreach (var file in Directory.GetFiles(LogsPath, "*", SearchOption.AllDirectories))
                {
                    string content;
                    try
                    {
                        using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                        content = new StreamReader(stream).ReadToEnd();
                    }
                    catch (IOException)
                    {
                        continue;
                    }

                    if (content.Contains(text))
                    {
                        return content;
                    }
                }

                Thread.Sleep(500);
            }

            return null;
        }

        public void Dispose()
        {
            Client.Dispose();
            if (Parent is { HasExited: false })
            {
                Parent.Kill();
            }

            Parent?.Dispose();
            try
            {
                Directory.Delete(root, recursive: true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Starts the watchdog with the client's arguments, in its own environment, and keeps the
    /// process for its exit code. With a stand-in parent, that process is named as the parent.
    /// </summary>
    internal sealed class ChildProcessRunner : IWatchdogProcessRunner
    {
        private readonly int? parentProcessId;
        private Process? process;

        public ChildProcessRunner(int? parentProcessId)
        {
            this.parentProcessId = parentProcessId;
        }

        public Dictionary<string, string> Environment { get; } = new();

        public int? ProcessId => process?.Id;

        public bool IsRunning => process is { HasExited: false };

        public int ExitCode => process!.ExitCode;

        public bool TryStart(string executablePath, IReadOnlyList<string> arguments)
        {
            var args = arguments.ToList();
            var parentIndex = args.IndexOf("--parent-pid");
            if (parentProcessId is { } parent)
            {
                args[parentIndex + 1] = parent.ToString();
            }

            var startInfo = new ProcessStartInfo(executablePath, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
            };
            foreach (var pair in Environment)
            {
                startInfo.EnvironmentVariables[pair.Key] = pair.Value;
            }

            process = Process.Start(startInfo);
            return process != null;
        }

        /// <summary>
        /// The client's wait after a shutdown suits an idle desktop; on a busy test machine the
        /// watchdog's own exit can take longer, so the wait here is at least 30 seconds.
        /// </summary>
        public bool WaitForExit(int millisecondsTimeout) => process == null || process.WaitForExit(Math.Max(millisecondsTimeout, 30_000));

        public void Kill()
        {
            if (IsRunning)
            {
                process!.Kill();
            }
        }

        /// <summary>
        /// The client disposes its runner; the process stays readable here for its exit code.
        /// </summary>
        public void Dispose() => Kill();
    }

    internal sealed class StalledSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state)
        {
        }
    }

    internal sealed class CollectingSink : ILogEventSink
    {
        private readonly List<LogEvent> events = new();

        public IReadOnlyList<LogEvent> Warnings
        {
            get
            {
                lock (events)
                {
                    return events.Where(e => e.Level >= LogEventLevel.Warning).ToList();
                }
            }
        }

        public void Emit(LogEvent logEvent)
        {
            lock (events)
            {
                events.Add(logEvent);
            }
        }
    }

    internal sealed class TestLogsDirectory : ILogsDirectory
    {
        public TestLogsDirectory(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string MachinePath => Path;

        public string UserPath => Path;

        public string PresenterPath => Path;

        public string WindowsEventLogsPath => Path;
    }

    internal sealed class TestChannelInformation : ISubscriptionChannelInformation
    {
        public string RawChannelId => "beta";

        public string ChannelId => "beta";

        public string AppendChannelIdIfSet(string existingText) => existingText + " beta";
    }

    internal sealed class TestIdentification : IIdentification
    {
        public string AnonymousId => "anonymous";

        public string EmailAddress => null!;

        public string HardwareId => "hardware-1";

        public string InstallationId => "install-1234";

        public bool IsInternal => false;

        public string SessionId => "5f0c2b8e-8d3a-4c55-9a55-2f1e7c1a0b11";

        public string SubscriptionRegion => "us";

        public string UserId => "user-1";

        public string SubscriptionId => "subscription-1";

        public void ClearEmailAddress()
        {
        }

        public void Update(string emailAddress, string userId, string hardwareId, string subscriptionId, string region)
        {
        }
    }
}
#endif
