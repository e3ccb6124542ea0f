/*
 * Registers data protection, proxy settings and environment settings as singletons for the
 * standalone error reporter.
 */
using Zaldaren.Configuration.Internal;
using Autofac;

namespace Zaldaren.Configuration;

/// <summary>
/// Module to register dependencies for the standalone Error Reporter.
/// </summary>
public sealed class MinimalErrorReporterModule : Autofac.Module
{
    protected override void Load(ContainerBuilder containerBuilder)
    {
        base.Load(containerBuilder);
        // PreserveExistingDefaults keeps any earlier registration of the same interfaces as the
        // default, so this one only fills gaps.
        containerBuilder.RegisterType<ProtectData>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .PreserveExistingDefaults();
        containerBuilder.RegisterType<ProxySettings>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .PreserveExistingDefaults();
        // AutoActivate builds the settings when the container is built, not on first resolve, so
        // the OnActivated callback assigns Instances.ThreeSixtyEnvironmentSettings at that point.
        containerBuilder.RegisterType<ThreeSixtyEnvironmentSettings>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(
                args => { Instances.ThreeSixtyEnvironmentSettings = args.Instance; });
    }
}
