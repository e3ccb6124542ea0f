using Autofac;

using Zaldaren.ContentLibrary.Core;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Core;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using Zaldaren.ThreeSixty.Remoting.Server;
using Zaldaren.ThreeSixty.Remoting.Server.Json;
using Serilog;

namespace Zaldaren.ThreeSixty.Service.Internal
{
    internal sealed class ContainerFactory : ProductContainerFactory
    {
        private readonly IDesktopServiceConfiguration desktopServiceConfiguration;
        private readonly ILogsDirectory logsDirectory;

        public ContainerFactory(IDesktopServiceConfiguration desktopServiceConfiguration, ILogsDirectory logsDirectory)
            : base(Product.DesktopService, logsDirectory)
        {
            this.desktopServiceConfiguration = desktopServiceConfiguration;
            this.logsDirectory = logsDirectory;
        }

        // As in the 360 app: the service has no window that saves settings, so each update is
        // persisted (and 041's settings get their ISettingsUpdater).
        protected override bool AlwaysPersistSettingsUpdates => true;

        /// <summary>
        /// Autofac uses the last registration for a service, so modules added later override the
        /// same services from earlier ones.
        /// </summary>
        protected override void RegisterComponents(ContainerBuilder containerBuilder)
        {
            // Base registrations come first so the product modules below can replace them.
            base.RegisterComponents(containerBuilder);
            // Error reports are kept in the logs folder and analytics sent nowhere, as in the other
            // background programs; the product container registers neither.
            containerBuilder.RegisterModule(new ErrorReporting.MinimalErrorReporterStartupModule(Product.DesktopService, sendSynchronous: true, logsDirectory, "DesktopService", "Zaldaren.ThreeSixty.Service"));
            containerBuilder.RegisterModule(new ErrorReporting.MinimalErrorReporterModule(isDev: false));
            containerBuilder.RegisterModule(new Analytics.MinimalAnalyticsModule());
            // The product factory's release and state detectors and the installation detector.
            containerBuilder.RegisterModule(new ThreeSixty.Model.Module());
            containerBuilder.RegisterModule(new Api.Module());
            containerBuilder.RegisterModule(new Core.Module());
            containerBuilder.RegisterModule(new ContentLibrary.Core.Module());
            containerBuilder.RegisterModule(new Remoting.Server.Module());
            // The service hosts the cloud projects' sync for its clients (ICloudProjectSync).
            containerBuilder.RegisterModule(new Zaldaren.CloudProjects.Module());
            // The service's own module is added last, so its registrations win over the shared
            // modules.
            containerBuilder.RegisterModule(new Module(desktopServiceConfiguration));
        }
    }
}
