// These tests run the watchdog program (023's exe): the test project compiles them once it references
// that exe and defines ZALDAREN_WATCHDOG_EXE.
#if ZALDAREN_WATCHDOG_EXE
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xunit;
using Zaldaren.WatchdogClient;

namespace Zaldaren.Tests.Watchdog
{
    public class WatchdogProgramTests
    {
        [Fact]
        public void MissingParentPidPrintsUsageAndExitsOne()
        {
            var startInfo = new ProcessStartInfo(WatchdogHarness.ExecutablePath, "--pipe Zaldaren.Watchdog.test")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            using var process = Process.Start(startInfo)!;
            var error = process.StandardError.ReadToEnd();

            Assert.True(process.WaitForExit(30_000));
            Assert.Equal(1, process.ExitCode);
            Assert.Contains("requires --pipe <name> and --parent-pid <pid>", error);
        }

        [Fact]
        public async Task HeartbeatsAndContextAreAccepted()
        {
            using var harness = new WatchdogHarness();
            harness.Client.Start();
            harness.SendContext();

            // A direct heartbeat over the client's channel completes only once the service took it.
            await harness.Channel.Proxy.HeartbeatAsync(new WatchdogHeartbeatData { ThreadCount = 3, WorkingSetBytes = 1 << 20 });

            Assert.Empty(harness.Log.Warnings);
            Assert.True(harness.Runner.IsRunning);
        }

        [Fact]
        public void ShutdownOnDisposeEndsWatchdogWithZero()
        {
            using var harness = new WatchdogHarness();
            harness.Client.Start();

            harness.Client.Dispose();

            Assert.True(harness.Runner.WaitForExit(30_000));
            Assert.Equal(0, harness.Runner.ExitCode);
        }
    }

    public class WatchdogParentExitTests
    {
        [Fact]
        public void ParentExitEndsWatchdogWithZero()
        {
            using var harness = new WatchdogHarness(standInParent: true);
            harness.Client.Start();

            harness.Parent!.Kill();

            // The exit is seen within one check, then the crash report waits up to 30 s for a dump.
            Assert.True(harness.Runner.WaitForExit(90_000));
            Assert.Equal(0, harness.Runner.ExitCode);
        }
    }

    public class WatchdogHangTests
    {
        [Fact]
        public void StalledHeartbeatsWhileParentLivesWriteHangReport()
        {
            using var harness = new WatchdogHarness(standInParent: true);
            harness.StartWithStalledHeartbeats();

            // The hang timeout is 60 s, checked every 5 s.
            var report = harness.WaitForLogFileContaining("Storyline process hang detected", TimeSpan.FromSeconds(120));

            Assert.NotNull(report);
            Assert.True(harness.Runner.IsRunning);
        }
    }
}
#endif
