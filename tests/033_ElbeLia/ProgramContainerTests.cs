using System;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The authoring program's container as Main builds it (ElbeLia.ContainerFactory), and the services its start
    /// resolves, from the program's own registrations.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ProgramContainerTests
    {
        private readonly ProductContainerFixture fixture;

        public ProgramContainerTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The factory's levels: start-up, feature flags, settings and splash are built; under Mono the components level
        // stops at the first WPF type (as the program's process does). The watchdog's upload settings are not in the
        // levels before it: they take the network environment and the privacy setting registered there.
        [Fact]
        public void TheProgramsContainerStopsOnlyAtTheFirstWpfTypeAndItsStartLevelsResolve()
        {
            var saved = ContainerFactoryBase.Container;
            ContainerFactoryBase.UpdateContainerForTests(null);
            try
            {
                var error = Record.Exception(() => new ElbeLia.ContainerFactory(new FixedLogs(fixture.LogsDirectory), null).Create());

                // Mono has no PresentationCore or PresentationFramework.
                Assert.True(error is TypeLoadException || error is System.IO.FileNotFoundException, error?.ToString());
                Assert.Contains("Presentation", error.Message);
                var intermediate = ContainerFactoryBase.Container;
                Assert.NotNull(intermediate.Resolve<Zaldaren.Windows.Forms.ISplash>());
                Assert.NotNull(intermediate.Resolve<IFeatureFlagService>());
                Assert.NotNull(intermediate.Resolve<IBuildConfiguration>());
                Assert.False(intermediate.IsRegistered<Zaldaren.WatchdogClient.IWatchdogUploadSettingsProvider>());
            }
            finally
            {
                ContainerFactoryBase.UpdateContainerForTests(saved);
            }
        }

        // Past the levels Mono builds: the start path's services from the product's components level and the program's
        // modules that load here: the log cleanup's cleaner, the sign-in's URL handler,
        // the comments panel's HTTP clients, the background jobs, the workspace's settings.
        [Fact]
        public void TheStartPathServicesResolveFromTheProgramsOwnRegistrations()
        {
            var saved = ContainerFactoryBase.Container;
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            using (var scope = fixture.Container.BeginLifetimeScope(b => CreateStoryTests.RegisterProgramModules(b, fixture)))
            {
                ContainerFactoryBase.UpdateContainerForTests(scope);
                try
                {
                    Assert.NotNull(scope.Resolve<Zaldaren.IO.IFileSystemCleaner>());
                    Assert.Same(Zaldaren.Instances.UrlHandler, scope.Resolve<IUrlHandler>());
                    Assert.NotNull(scope.Resolve<Zaldaren.Net.Http.IHttpClientFactory>());
                    Assert.NotNull(scope.Resolve<Zaldaren.BackgroundJobs.IBackgroundJobManager>());

                    var workspace = scope.Resolve<Zaldaren.Model.IWorkspace>();
                    var name = "ProgramContainerTests." + Guid.NewGuid().ToString("N");
                    Assert.Equal("none", workspace.GetFileSetting(name, "none"));
                    workspace.SetFileSetting(name, "kept");
                    Assert.Equal("kept", scope.Resolve<Zaldaren.Model.IWorkspace>().GetFileSetting(name, "none"));
                }
                finally
                {
                    ContainerFactoryBase.UpdateContainerForTests(saved);
                }
            }
        }

        private sealed class FixedLogs : Zaldaren.Diagnostics.ILogsDirectory
        {
            public FixedLogs(string path) => Path = path;

            public string Path { get; }

            public string MachinePath => Path;

            public string UserPath => Path;

            public string PresenterPath => Path;

            public string WindowsEventLogsPath => Path;
        }
    }
}
