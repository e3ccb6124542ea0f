// These tests run the watchdog program (023's exe): the test project compiles them once it references
// that exe and defines ZALDAREN_WATCHDOG_EXE.
#if ZALDAREN_WATCHDOG_EXE
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Serilog;
using Xunit;
using Zaldaren.Watchdog;
using Zaldaren.WatchdogClient;

namespace Zaldaren.Tests.Watchdog
{
    public class WatchdogServiceTests
    {
        private long now;
        private readonly RecordingReporter reporter = new();

        private WatchdogService CreateService() =>
            new(
                42,
                reporter,
                new WatchdogMetricsUriObservable(new LoggerConfiguration().CreateLogger()),
                new LoggerConfiguration().CreateLogger(),
                () => new DateTime(2026, 1, 1).AddMilliseconds(now),
                () => now);

        private async Task<bool> CheckAtAsync(WatchdogService service, long ms)
        {
            // Checks come every 5 s, as the program's loop makes them.
            var detected = false;
            while (now + 5_000 <= ms)
            {
                now += 5_000;
                detected |= await service.CheckForHangAsync();
            }

            return detected;
        }

        [Fact]
        public async Task HangIsReportedOncePerStallAndAHeartbeatRearmsIt()
        {
            var service = CreateService();
            Assert.False(await CheckAtAsync(service, 70_000));

            await service.HeartbeatAsync(new WatchdogHeartbeatData());
            Assert.True(await CheckAtAsync(service, 135_000));
            Assert.False(await CheckAtAsync(service, 200_000));

            await service.HeartbeatAsync(new WatchdogHeartbeatData());
            Assert.True(await CheckAtAsync(service, 270_000));
            Assert.Equal(2, reporter.Hangs.Count);
            Assert.Equal(2, reporter.Hangs[1].HangOrdinal);
        }

        [Fact]
        public async Task ALateCheckCountsAsSuspendedTimeAndShutdownSilencesReports()
        {
            var service = CreateService();
            await service.HeartbeatAsync(new WatchdogHeartbeatData());

            // A check 90 s late means the watchdog itself was not running: no hang.
            now += 90_000;
            Assert.False(await service.CheckForHangAsync());
            Assert.False(await CheckAtAsync(service, now + 55_000));

            await service.ShutdownAsync(0);
            Assert.False(await CheckAtAsync(service, now + 120_000));
            Assert.False(await service.NotifyCrashAsync(-1));
            Assert.Empty(reporter.Hangs);
            Assert.Equal(0, reporter.Crashes);
        }

        [Fact]
        public async Task StaleContextIsDroppedAndBuildMetadataKeepsItsLastValue()
        {
            var service = CreateService();
            await service.ReportContextAsync(new Dictionary<string, string>
            {
                ["watchdog-context-version"] = "5",
                ["version"] = "3.1.2",
                ["channel"] = "beta",
                ["user-id"] = "first",
            });
            await service.ReportContextAsync(new Dictionary<string, string> { ["watchdog-context-version"] = "3", ["user-id"] = "older" });
            await service.ReportContextAsync(new Dictionary<string, string> { ["user-id"] = "unversioned" });
            await service.ReportContextAsync(new Dictionary<string, string>
            {
                ["watchdog-context-version"] = "6",
                ["version"] = " ",
                ["user-id"] = "newest",
                ["metrics-uri"] = "https://metrics.example/",
            });

            var context = service.StartupContext;
            Assert.Equal("newest", context["user-id"]);
            Assert.Equal("3.1.2", context["version"]);
            Assert.Equal("beta", context["channel"]);
            Assert.False(context.ContainsKey("metrics-uri"));
        }

        [Fact]
        public async Task GdiWarningIsSentOncePerExcursionAndNotAgainWithinTheCooldown()
        {
            var service = CreateService();
            await HeartbeatWithGdiAsync(service, 9_000);
            await HeartbeatWithGdiAsync(service, 9_500);
            await HeartbeatWithGdiAsync(service, 8_000);
            await HeartbeatWithGdiAsync(service, 9_000);
            Assert.Single(reporter.Warnings);

            now += 300_000;
            await HeartbeatWithGdiAsync(service, 8_000);
            await HeartbeatWithGdiAsync(service, 9_100);
            Assert.Equal(2, reporter.Warnings.Count);
        }

        private static Task HeartbeatWithGdiAsync(WatchdogService service, int gdiObjects) =>
            service.HeartbeatAsync(new WatchdogHeartbeatData { GdiObjectCount = gdiObjects });

        private sealed class RecordingReporter : IWatchdogIncidentReporter
        {
            public List<WatchdogSnapshot> Hangs { get; } = new();

            public int Crashes { get; private set; }

            public List<string> Warnings { get; } = new();

            public Task ReportHangAsync(int parentProcessId, WatchdogSnapshot snapshot)
            {
                Hangs.Add(snapshot);
                return Task.CompletedTask;
            }

            public Task ReportCrashAsync(int exitCode, WatchdogSnapshot snapshot)
            {
                Crashes++;
                return Task.CompletedTask;
            }

            public Task ReportResourceExhaustionAsync(string warning, WatchdogSnapshot snapshot)
            {
                lock (Warnings)
                {
                    Warnings.Add(warning);
                }

                return Task.CompletedTask;
            }
        }
    }
}
#endif
