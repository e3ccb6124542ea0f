// Runs the watchdog program (023's exe) as its own process, as WatchdogHarness does.
#if ZALDAREN_WATCHDOG_EXE
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using ElbeLia;
using Serilog;
using Xunit;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.WatchdogClient;

namespace Zaldaren.Tests.Watchdog
{
    public sealed class WatchdogOrchestratorTests
    {
        [Fact]
        public void OrchestratorStartsTheWatchdogAndTellsItToShutDownOnDispose()
        {
            using var harness = new WatchdogHarness();
            var analytics = new RecordingAnalytics();
            var uploadSettings = new UploadSettingsProvider();
            using var sessions = new Subject<ISession>();

            var orchestrator = new WatchdogOrchestrator(
                harness.Client,
                analytics,
                new TestChannelInformation(),
                new TestIdentification(),
                sessions,
                new LoggerConfiguration().WriteTo.Sink(harness.Log).CreateLogger(),
                uploadSettings);

            Assert.True(harness.Runner.IsRunning);
            Assert.Contains("Watchdog Monitoring Started", analytics.Events);

            // A change of the upload settings sends the context again; the watchdog takes it.
            uploadSettings.Change(new WatchdogUploadSettings { IsEnabled = false });

            orchestrator.Dispose();

            Assert.True(harness.Runner.WaitForExit(30_000));
            Assert.Equal(0, harness.Runner.ExitCode);
            Assert.Empty(harness.Log.Warnings);
        }

        private sealed class RecordingAnalytics : Zaldaren.Model.IStandardAnalytics
        {
            public List<string> Events { get; } = new();

            public void Track(string eventName, IDictionary<string, object> eventData = null!) => Events.Add(eventName);
        }

        private sealed class UploadSettingsProvider : IWatchdogUploadSettingsProvider
        {
            public WatchdogUploadSettings Settings { get; private set; } = new() { IsEnabled = true };

            public event EventHandler? Changed;

            public void Change(WatchdogUploadSettings settings)
            {
                Settings = settings;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
#endif
