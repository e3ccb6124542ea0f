using Zaldaren.WatchdogClient;
using Autofac;

namespace Zaldaren.Internal;

/// <summary>
/// The product's services that follow feature flags, registered in the components scope (they take
/// the network environment and the privacy setting registered there): the watchdog's upload settings,
/// which a flag switches.
/// </summary>
internal sealed class FeatureFlagServiceModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);
        builder.RegisterType<WatchdogUploadSettingsProvider>()
            .AsImplementedInterfaces()
            .SingleInstance();
    }
}
