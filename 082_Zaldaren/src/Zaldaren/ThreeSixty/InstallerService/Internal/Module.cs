using Zaldaren.ThreeSixty.Model.InstallerService;
using Autofac;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

/// <summary>
/// Registers the installer service's own components: the mode it runs in and the JSON-RPC host.
/// </summary>
internal sealed class Module : Autofac.Module
{
   private readonly IInstallerServiceConfiguration installerServiceConfiguration;

   public Module(IInstallerServiceConfiguration installerServiceConfiguration)
   {
      this.installerServiceConfiguration = installerServiceConfiguration;
   }

   protected override void Load(ContainerBuilder builder)
   {
      // The pipe name and the wait handle names of the model follow this configuration.
      builder.RegisterInstance(installerServiceConfiguration).As<IInstallerServiceConfiguration>();
      builder.RegisterType<JsonRpcConnectionHost>().As<IJsonRpcConnectionHost>().SingleInstance();
   }
}
