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
    /// pointed at the stand-in through the API URI settings. The process's one container is set
    /// aside while these tests run (their collection runs alone) and put back after.
    /// </summary>
    public sealed class ServiceContainerFixture : IDisposable
    {
        private static readonly string[] HomeVariables = { "XDG_DATA_HOME", "XDG_CONFIG_HOME" };

        private readonly Dictionary<string, string> savedVariables;
        private readonly ILifetimeScope savedContainer;
        private readonly IApiUriSettingsService savedApiUriSettings;

        public ServiceContainerFixture()
        {
            Service = ThreeSixtyStandIn.Start();
            Home = Path.Combine(Path.GetTempPath(), "zaldaren-360-core-" + Guid.NewGuid().ToString("N"));
            savedVariables = HomeVariables.ToDictionary(name => name, System.Environment.GetEnvironmentVariable);
            foreach (var name in HomeVariables)
            {
                System.Environment.SetEnvironmentVariable(name, Home);
            }

            AssemblyEx.SetEntryAssembly(typeof(ServiceContainerFixture).Assembly);
            savedContainer = ContainerFactoryBase.Container;
            ContainerFactoryBase.UpdateContainerForTests(null);
            var logs = Path.Combine(Home, "Logs");
            Directory.CreateDirectory(logs);
            Container = new ServiceContainerFactory(new FixedLogsDirectory(logs), new StandInAddresses(Service.BaseAddress)).Create();
            savedApiUriSettings = Zaldaren.Configuration.Instances.ApiUriSettingsService;
            Zaldaren.Configuration.Instances.ApiUriSettingsService = Container.Resolve<IApiUriSettingsService>();
        }

        public ThreeSixtyStandIn Service { get; }

        public string Home { get; }

        public ILifetimeScope Container { get; }

        public void Dispose()
        {
            Container.Dispose();
            Zaldaren.Configuration.Instances.ApiUriSettingsService = savedApiUriSettings;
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
            private readonly IApiUriSettingsService apiUriSettings;

            public ServiceContainerFactory(ILogsDirectory logsDirectory, IApiUriSettingsService apiUriSettings)
                : base(Product.DesktopService, logsDirectory)
            {
                this.logsDirectory = logsDirectory;
                this.apiUriSettings = apiUriSettings;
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
                containerBuilder.RegisterInstance(apiUriSettings).As<IApiUriSettingsService>();
            }
        }

        /// <summary>
        /// The API URI settings as the override file gives them on an internal build: every 360
        /// service, the gateway and the sign-in server ("oidc") at the stand-in. (A stable build
        /// reads no override file.)
        /// </summary>
        private sealed class StandInAddresses : IApiUriSettingsService
        {
            private readonly Uri address;

            public StandInAddresses(Uri address)
            {
                this.address = address;
            }

            // A service's override by its route prefix ("360-products/products") stands for that
            // prefix on the stand-in, which keeps the services' paths.
            public bool TryGetServiceOverride(string serviceName, out Uri serviceUriOverride)
            {
                var prefix = serviceName.IndexOf('/');
                serviceUriOverride = prefix < 0 ? address : new Uri(address, serviceName.Substring(prefix + 1));
                return true;
            }

            public bool GetLoggerEnabled(string apiUriName) => false;

            public bool IsLoggerEnabled(string apiUriName) => false;

            public void SetServiceOverride(string serviceName, Uri serviceUriOverride) => throw new NotSupportedException();

            public void SetLoggerEnabled(string apiUriName, bool enabled) => throw new NotSupportedException();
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
