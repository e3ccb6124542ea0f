using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Autofac;
using Xunit;
using Zaldaren.Analytics;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;

namespace Zaldaren.Tests.Foundation
{
    /// <summary>
    /// The error-reporting and analytics container of a program that only reports errors, as the
    /// watchdog builds it.
    /// </summary>
    public sealed class ErrorReportingTests : IDisposable
    {
        private readonly string logsPath = Path.Combine(Path.GetTempPath(), "error-reporting-" + Guid.NewGuid().ToString("N"));
        private readonly Subject<IMetricsUri> metricsUris = new();
        private readonly IContainer container;

        public ErrorReportingTests()
        {
            Directory.CreateDirectory(logsPath);
            if (AssemblyEx.GetEntryAssembly() == null)
            {
                AssemblyEx.SetEntryAssembly(typeof(ErrorReportingTests).Assembly);
            }

            var builder = new ContainerBuilder();
            builder.RegisterModule(new Configuration.MinimalErrorReporterStartupModule(handleLoggingInternally: false));
            builder.RegisterModule(new ErrorReporting.MinimalErrorReporterStartupModule(
                Product.StandardAndTE, sendSynchronous: false, new FixedLogsDirectory(logsPath), "Zaldaren.Tests", "Zaldaren.Tests"));
            builder.RegisterModule(new Configuration.MinimalErrorReporterModule());
            builder.RegisterModule(new ErrorReporting.MinimalErrorReporterModule(isDev: false));
            builder.RegisterModule(new MinimalAnalyticsModule());
            // Kept off the registry and the process's global logger.
            builder.RegisterInstance(new FixedIdentification()).As<IIdentification>();
            builder.RegisterInstance(new OptedIn()).As<IPrivacySetting>();
            builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
            builder.RegisterInstance(metricsUris).As<IObservable<IMetricsUri>>();
            container = builder.Build();
        }

        public void Dispose()
        {
            container.Dispose();
            try
            {
                Directory.Delete(logsPath, recursive: true);
            }
            catch (IOException)
            {
                // A report sent in the background may still be writing its file.
            }
        }

        [Fact]
        public async Task SilentReportIsKeptInTheLogsDirectoryWithItsTagsAndData()
        {
            var exception = new InvalidOperationException("The parent stopped answering");
            exception.AddTag("watchdog");
            exception.AddTag("watchdog");
            exception.Data["signature"] = "hang|3.1|beta";

            await container.Resolve<IErrorReporter>().SendSilentlyAsync(exception);
            await ((IErrorReportingClientTaskTrackingDecorator)container.Resolve<IErrorReportingClient>()).WaitAllTasks();

            var report = File.ReadAllText(Directory.GetFiles(Path.Combine(logsPath, "ErrorReports")).Single());
            Assert.Contains("The parent stopped answering", report);
            Assert.Contains("Tags: watchdog, Silent", report);
            Assert.Contains("signature: hang|3.1|beta", report);
            Assert.DoesNotContain("error-report.tags", report);
            Assert.Contains("Installation ID: install-1", report);
        }

        [Fact]
        public void ThrottledReportsAreSentOncePerCallSite()
        {
            var reporter = container.Resolve<IErrorReporter>();
            var sent = new List<IErrorReport>();
            reporter.ErrorInterceptedByTests += (_, report) => sent.Add(report);

            for (var i = 0; i < 2; i++)
            {
                reporter.SendThrottledSilentlyAsync(new InvalidOperationException("again"));
            }

            reporter.SendThrottledSilentlyAsync(new InvalidOperationException("elsewhere"));

            Assert.Equal(new[] { "again", "elsewhere" }, sent.Select(report => report.Exception.Message));
        }

        [Fact]
        public void StandardEventsWaitForTheEndpointAndCarryTheSession()
        {
            container.Resolve<IStandardAnalytics>().Track("Dialog Shown", new Dictionary<string, object> { ["dialog_name"] = "Options" });
            Assert.Empty(Segment.Analytics.Client.TrackedEvents.Where(tracked => tracked.EventName == "Dialog Shown"));

            metricsUris.OnNext(new MetricsUri());

            var tracked = Segment.Analytics.Client.TrackedEvents.Single(tracked => tracked.EventName == "Dialog Shown");
            Assert.Equal("Options", tracked.Properties["dialog_name"]);
            Assert.Equal("session-1", tracked.Properties["session_id"]);
        }

        private sealed class MetricsUri : IMetricsUri
        {
            public Uri Metrics => new("http://127.0.0.1:1/metrics");
        }

        private sealed class OptedIn : IPrivacySetting
        {
            public event EventHandler Changed { add { } remove { } }

            public bool OptedOut { get; set; }
        }

        private sealed class FixedLogsDirectory(string path) : ILogsDirectory
        {
            public string Path => path;

            public string MachinePath => path;

            public string UserPath => path;

            public string PresenterPath => path;

            public string WindowsEventLogsPath => path;
        }

        private sealed class FixedIdentification : IIdentification
        {
            public string AnonymousId => "anonymous-1";

            public string EmailAddress => null;

            public string HardwareId => null;

            public string InstallationId => "install-1";

            public bool IsInternal => false;

            public string SessionId => "session-1";

            public string SubscriptionRegion => null;

            public string UserId => "user-1";

            public string SubscriptionId => null;

            public void ClearEmailAddress()
            {
            }

            public void Update(string emailAddress, string userId, string hardwareId, string subscriptionId, string region)
            {
            }
        }
    }
}
