using System.IO;
using System.Linq;
using Autofac;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.MemoryManagement.Platform;
using Zaldaren.UserSettings;
using ILogger = Serilog.ILogger;

namespace Zaldaren.Tests.Foundation
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class ProductContainerTests
    {
        private readonly ProductContainerFixture fixture;

        public ProductContainerTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void CreateBuildsAContainerThatResolvesTheLoggerAndTheFeatureService()
        {
            Assert.NotNull(fixture.Container.Resolve<ILogger>());
            Assert.NotNull(fixture.Container.Resolve<IFeatureService>());
            Assert.Same(fixture.Container.Resolve<IFeatureService>(), Configuration.Instances.FeatureService);
        }

        [Fact]
        public void AFlagSetInTheLocalStoreGatesItsFeature()
        {
            var featureService = fixture.Container.Resolve<IFeatureService>();
            var flagService = fixture.Container.Resolve<IFeatureFlagService>();
            var flag = (IFeatureFlag<IMutability>)Features.Staging.AssociatedFlag;

            Assert.True(flag.OffByDefault);
            Assert.True(featureService.IsAvailable(Features.Staging));
            Assert.Equal(FeatureFlagSource.FeatureFlagsRegistry, flagService.GetSource(flag));
            Assert.False(featureService.IsAvailable(Features.StoryFileExtraLogging));
        }

        [Fact]
        public void UserSettingsRoundTripThroughTheJsonSettingsFile()
        {
            var persistence = fixture.Container.Resolve<ISettingsPersistence>();
            var monitor = fixture.Container.Resolve<IOptionsMonitor<GeneralSettings>>();
            var minutes = monitor.CurrentValue.AutoRecoverMinutes == 7 ? 8 : 7;

            persistence.SaveImmediate<GeneralSettings>(settings => settings with { AutoRecoverMinutes = minutes });

            Assert.Equal(minutes, monitor.CurrentValue.AutoRecoverMinutes);
            var file = JObject.Parse(File.ReadAllText(UserSettingsFilePath()));
            Assert.Equal(minutes.ToString(), (string)file["General"]["AutoRecoverMinutes"]);
        }

        [Fact]
        public void TheMemoryManagerAllocatesWritesReadsAndFrees()
        {
            var memoryManager = fixture.Container.Resolve<IMemoryManager>();
            Assert.Same(memoryManager, Instances.MemoryManager);

            var allocation = memoryManager.AllocateMemory(4);
            allocation.Write(new byte[] { 1, 2, 3, 4 }, 0, 4, 0);
            allocation.Expand(8);
            var copy = new byte[8];
            allocation.CopyTo(copy);
            allocation.Dispose();

            Assert.Equal(8u, allocation.Size);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0, 0, 0, 0 }, copy);
        }

        [Fact]
        public void AServiceUrlOverrideIsReadOnlyWhileInternalToolsAreAvailable()
        {
            var apiUriSettings = fixture.Container.Resolve<IApiUriSettingsService>();
            var identification = fixture.Container.Resolve<IIdentification>();
            var localService = new System.Uri("http://localhost:5001/");
            apiUriSettings.SetServiceOverride("Telemetry", localService);
            try
            {
                Assert.False(apiUriSettings.TryGetServiceOverride("Telemetry", out _));

                identification.Update("tester@zaldaren.com", "user", "hardware", "subscription", "us");
                Assert.True(apiUriSettings.TryGetServiceOverride("Telemetry", out var serviceUri));
                Assert.Equal(localService, serviceUri);
                Assert.False(apiUriSettings.TryGetServiceOverride("Reach", out _));
            }
            finally
            {
                identification.ClearEmailAddress();
                apiUriSettings.SetServiceOverride("Telemetry", null);
            }
        }

        private static string UserSettingsFilePath() =>
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Zaldaren", "user-settings.json");
    }
}
