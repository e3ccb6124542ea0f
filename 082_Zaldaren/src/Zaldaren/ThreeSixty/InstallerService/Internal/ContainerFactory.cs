/*
 * Builds the Autofac container for the installer service process. It chooses the product identity
 * from configuration: ThreeSixtyInstaller when bundled with the app, Storyline360Installer
 * otherwise. The installer service module is registered last and receives the configuration.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Autofac;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal sealed class ContainerFactory : ProductContainerFactory
{
   private readonly IInstallerServiceConfiguration installerServiceConfiguration;

   public ContainerFactory(ILogsDirectory logsDirectory, IInstallerServiceConfiguration installerServiceConfiguration)
      : base(installerServiceConfiguration.IsBundledWithThreeSixtyApp ? Product.ThreeSixtyInstaller : Product.Storyline360Installer, logsDirectory)
   {
      this.installerServiceConfiguration = installerServiceConfiguration;
   }

   /// <summary>
   /// Autofac lets the last registration of a service win by default, so this order decides which
   /// of overlapping registrations is resolved.
   /// </summary>
   protected override void RegisterComponents(ContainerBuilder containerBuilder)
   {
      base.RegisterComponents(containerBuilder);
      containerBuilder.RegisterModule(new global::Zaldaren.ThreeSixty.Model.Module());
      containerBuilder.RegisterModule(new Module(installerServiceConfiguration));
   }
}
