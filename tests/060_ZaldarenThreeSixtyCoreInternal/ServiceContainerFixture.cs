using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Stubs.ThreeSixty;

namespace Zaldaren.Tests.ThreeSixtyCore
{
    /// <summary>
    /// The 360 service's container (the API, core and content library modules, as the service's
    /// container factory joins them) over a home folder of its own, with every 360 service address
    /// pointed at the stand-in through the API URI override file. The process's one container is
    /// set aside while these tests run (their collection runs alone) and put back after.
    /// </summary>
    public sealed class ServiceContainerFixture : IDisposable
    {
        private static readonly string[] ServiceNames =
        {
            "api-gateway", "360-content-library-images", "360-content-pass-v2", "360-course-translations", "360-products",
            "360-review", "360-subscriptions", "ai-connect", "ai-connect-learner", "asset-library-api", "bridge-proxy",
            "growth", "id-mapper", "media", "metrics", "orca-api", "rise-course-uploads", "status",
            "storyline-cloud-manager", "storyline-telemetry", "team-slides", "zaldaren-id"
        };

        private static readonly string[] HomeVariables = { "XDG_DATA_HOME", "XDG_CONFIG_HOME" };

        private readonly Dictionary<string, string> savedVariables;
        private readonly ILifetimeScope savedContainer;

        public ServiceContainerFixture()
        {
            Service = ThreeSixtyStandIn.Start();
            Home = Path.Combine(Path.GetTempPath(), "zaldaren-360-core-" + Guid.NewGuid().ToString("N"));
            savedVariables = HomeVariables.ToDictionary(name => name, System.Environment.GetEnvironmentVariable);
            foreach (var name in HomeVariables)
            {
                System.Environment.SetEnvironmentVariable(name, Home);
            }

            var overrides = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Zaldaren", "apiUriOverrides");
            Directory.CreateDirectory(Path.GetDirectoryName(overrides));
            var address = Service.BaseAddress.ToString().TrimEnd('/');
            File.WriteAllLines(overrides, ServiceNames.Select(name => $"service:{name} {address}"));

            AssemblyEx.SetEntryAssembly(typeof(ServiceContainerFixture).Assembly);
            savedContainer = ContainerFactoryBase.Container;
            ContainerFactoryBase.UpdateContainerForTests(null);
            var logs = Path.Combine(Home, "Logs");
            Directory.CreateDirectory(logs);
            Container = new ServiceContainerFactory(new FixedLogsDirectory(logs)).Create();
        }

        public ThreeSixtyStandIn Service { get; }

        public string Home { get; }

        public ILifetimeScope Container { get; }

        public void Dispose()
        {
            Container.Dispose();
            ContainerFactoryBase.UpdateContainerForTests(savedContainer);
            foreach (var variable in savedVariables)
            {
                System.Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            }

            Service.Dispose();
            try
            {
                Directory.Delete(Home, true);
            }
            catch (IOException)
            {
            }
        }

        private sealed class ServiceContainerFactory : ProductContainerFactory
        {
            private readonly ILogsDirectory logsDirectory;

            public ServiceContainerFactory(ILogsDirectory logsDirectory)
                : base(Product.DesktopService, logsDirectory)
            {
                this.logsDirectory = logsDirectory;
            }

            protected override void RegisterComponents(ContainerBuilder containerBuilder)
            {
                base.RegisterComponents(containerBuilder);
                // Error reporting and analytics, as the other background programs register them.
                containerBuilder.RegisterModule(new Zaldaren.Configuration.MinimalErrorReporterStartupModule(handleLoggingInternally: false));
                containerBuilder.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterStartupModule(
                    product: Product.DesktopService, sendSynchronous: true, logsDirectory: logsDirectory,
                    releaseName: "Zaldaren.ThreeSixty.Service", dist: "Zaldaren.ThreeSixty.Service"));
                containerBuilder.RegisterModule(new Zaldaren.Configuration.MinimalErrorReporterModule());
                containerBuilder.RegisterModule(new Zaldaren.ErrorReporting.MinimalErrorReporterModule(isDev: false));
                containerBuilder.RegisterModule(new Zaldaren.Analytics.MinimalAnalyticsModule());
                containerBuilder.RegisterModule(new Zaldaren.ThreeSixty.Api.Module());
                containerBuilder.RegisterModule(new Zaldaren.ThreeSixty.Core.Module());
                containerBuilder.RegisterModule(new Zaldaren.ContentLibrary.Core.Module());
            }
        }

        private sealed class FixedLogsDirectory : ILogsDirectory
        {
            public FixedLogsDirectory(string path)
            {
                Path = path;
            }

            public string Path { get; }

            public string MachinePath => Path;

            public string UserPath => Path;

            public string PresenterPath => Path;

            public string WindowsEventLogsPath => Path;
        }
    }

    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class ServiceContainerCollection : ICollectionFixture<ServiceContainerFixture>
    {
        public const string Name = "360 service container";
    }
}
