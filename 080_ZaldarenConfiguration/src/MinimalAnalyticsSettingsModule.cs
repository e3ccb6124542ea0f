/*
 * Registers one shared NetworkEnvironmentSettingsSource under every interface it implements, for
 * hosts that need only analytics-related settings.
 */
using Zaldaren.Configuration.Internal;
using Autofac;

namespace Zaldaren.Configuration;

public sealed class MinimalAnalyticsSettingsModule : Autofac.Module
{
    protected override void Load(ContainerBuilder containerBuilder)
    {
        base.Load(containerBuilder);
        containerBuilder.RegisterType<NetworkEnvironmentSettingsSource>()
            .AsImplementedInterfaces()
            .SingleInstance();
    }
}
