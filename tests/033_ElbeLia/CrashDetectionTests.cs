using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Autofac;
using ElbeLia;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms.Configuration;
using FormsInstances = Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Tests.AuthoringStart
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class CrashDetectionTests
    {
        private readonly ProductContainerFixture fixture;

        public CrashDetectionTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ReportsTheOrphanedSessionFileThenMarksThisSessionUntilDisposed()
        {
            var savedSettings = FormsInstances.FileEnvironmentSettings;
            var savedAnalytics = Zaldaren.Instances.Analytics;
            var savedSession = Zaldaren.Instances.AnalyticsSession;
            var analytics = new RecordingAnalytics();
            var settings = new FileEnvironmentSettings(fixture.Container.Resolve<IProductInformation>());
            Directory.CreateDirectory(settings.SharedLocalApplicationData);
            // A session file whose process is gone: the last session crashed.
            string orphan = Path.Combine(settings.SharedLocalApplicationData, "~$storyline-session." + int.MaxValue);
            File.WriteAllText(orphan, "4f1c0d5e|3.7.0.0");
            string own;
            using (var process = Process.GetCurrentProcess())
            {
                own = Path.Combine(settings.SharedLocalApplicationData, "~$storyline-session." + process.Id);
            }

            FormsInstances.FileEnvironmentSettings = settings;
            Zaldaren.Instances.Analytics = analytics;
            Zaldaren.Instances.AnalyticsSession = null;
            try
            {
                // As the program's module registers it, with the container's services.
                using (var scope = fixture.Container.BeginLifetimeScope(b =>
                {
                    b.RegisterType<CrashDetection>().AsSelf().SingleInstance();
                    b.RegisterType<Zaldaren.Doubles.Diagnostics.DebuggerWrapper>().As<Zaldaren.Doubles.Diagnostics.IDebugger>().SingleInstance();
                }))
                {
                    var crashDetection = scope.Resolve<CrashDetection>();
                    crashDetection.TryDetect();

                    Assert.False(File.Exists(orphan));
                    Assert.True(File.Exists(own));
                    Assert.StartsWith(fixture.Container.Resolve<IIdentification>().SessionId + "|", File.ReadAllText(own));
                    var crash = Assert.Single(analytics.Events, e => e.Key == "crash-detected").Value;
                    Assert.Equal("4f1c0d5e", crash["crash-session-id"]);
                    Assert.Equal("3.7.0.0", crash["crash-product-version-string"]);

                    crashDetection.Dispose();
                    Assert.False(File.Exists(own));
                }
            }
            finally
            {
                File.Delete(orphan);
                File.Delete(own);
                FormsInstances.FileEnvironmentSettings = savedSettings;
                Zaldaren.Instances.Analytics = savedAnalytics;
                Zaldaren.Instances.AnalyticsSession = savedSession;
            }
        }

        // An orphaned session file left empty by the crash is dropped, and this session is still marked.
        [Fact]
        public void AnEmptyOrphanedSessionFileStillLeavesThisSessionMarked()
        {
            var savedSettings = FormsInstances.FileEnvironmentSettings;
            var settings = new FileEnvironmentSettings(fixture.Container.Resolve<IProductInformation>());
            Directory.CreateDirectory(settings.SharedLocalApplicationData);
            string orphan = Path.Combine(settings.SharedLocalApplicationData, "~$storyline-session." + int.MaxValue);
            File.WriteAllText(orphan, "");
            string own;
            using (var process = Process.GetCurrentProcess())
            {
                own = Path.Combine(settings.SharedLocalApplicationData, "~$storyline-session." + process.Id);
            }

            FormsInstances.FileEnvironmentSettings = settings;
            try
            {
                using (var scope = fixture.Container.BeginLifetimeScope(b =>
                {
                    b.RegisterType<CrashDetection>().AsSelf().SingleInstance();
                    b.RegisterType<Zaldaren.Doubles.Diagnostics.DebuggerWrapper>().As<Zaldaren.Doubles.Diagnostics.IDebugger>().SingleInstance();
                }))
                {
                    using (var crashDetection = scope.Resolve<CrashDetection>())
                    {
                        crashDetection.TryDetect();

                        Assert.False(File.Exists(orphan));
                        Assert.True(File.Exists(own));
                    }
                }
            }
            finally
            {
                File.Delete(orphan);
                File.Delete(own);
                FormsInstances.FileEnvironmentSettings = savedSettings;
            }
        }

        private sealed class RecordingAnalytics : ILegacyAnalytics
        {
            public List<KeyValuePair<string, IDictionary<string, object>>> Events { get; } = new();

            public void Track(string eventName, IDictionary<string, object> eventData = null!) =>
                Events.Add(new KeyValuePair<string, IDictionary<string, object>>(eventName, eventData));

            public object BeginTrack(string eventName, IDictionary<string, object> eventData = null!) => eventName;

            public void EndTrack(object state, IDictionary<string, object> eventData = null!)
            {
            }
        }
    }
}
