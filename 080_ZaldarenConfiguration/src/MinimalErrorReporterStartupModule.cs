using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles.Win32;
using Autofac;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Configuration;

/// <summary>
/// Minimal startup module that only registers essential services needed by Logging module.
/// This module sets up the foundational services that ApplicationStartupModule normally provides,
/// but it does not require the Error Reporter or any UI components.
/// </summary>
public sealed class MinimalErrorReporterStartupModule(bool handleLoggingInternally) : Autofac.Module
{
    protected override void Load(ContainerBuilder containerBuilder)
    {
        base.Load(containerBuilder);
        // Register required services for Logging module

        // Common settings (required by Settings module)
        if (MigrationHelpers.IsFrameworkOrWindows())
        {
            // Registry services are registered before CommonRegistrySettings, which resolves them;
            // ordering is by resolution, not by these lines.
            containerBuilder.RegisterType<RegistryWrapper>()
                .AsImplementedInterfaces()
                .SingleInstance();
            containerBuilder.RegisterType<RegistryUtils>()
                .AsImplementedInterfaces()
                .SingleInstance();
            containerBuilder.RegisterType<CommonRegistrySettings>()
                .SingleInstance()
                .As<ICommonSettings>();
        }


        // Subscription channel information (required by Common module)
        containerBuilder.RegisterType<SubscriptionChannelInformation>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate();

        // Build configuration (required by Common module)
        containerBuilder.Register<IBuildConfiguration>(_ =>
                new MinimalErrorReporterBuildConfigurationWrapper(handleLoggingInternally)
            )
            .SingleInstance()
            .OnActivated(args => { Instances.BuildConfiguration = args.Instance; });

        // Settings required for ProductInformationBase Initialization.
        containerBuilder.Register<ISettings>(context => context.Resolve<ICommonSettings>())
            .As<ISettings>()
            .As<IReadOnlySettings>()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(args => { Instances.Settings = args.Instance; });
    }
}
