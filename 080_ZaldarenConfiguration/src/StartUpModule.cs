/*
 * Registers core configuration services with Autofac. Registry-backed wrappers and settings are
 * added only when MigrationHelpers.IsFrameworkOrWindows() returns true. Channel information, build
 * configuration and settings are registered as auto-activated singletons, and the latter two are
 * also published through the static Instances holder once they are created.
 */
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles.Win32;
using Zaldaren.Resources;
using Autofac;

namespace Zaldaren.Configuration;

/// <summary>
/// Autofac startup module for core configuration services that must not depend on user environment settings.
/// </summary>
public sealed class StartUpModule : Autofac.Module
{
    /// <inheritdoc/>
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);
        if (MigrationHelpers.IsFrameworkOrWindows())
        {
            builder.RegisterType<RegistryWrapper>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<RegistryUtils>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<ProductChannelRegistrySettings>().SingleInstance().As<IProductChannelSettings>();
            builder.RegisterType<CommonChannelRegistrySettings>().SingleInstance().As<ICommonChannelSettings>();
            builder.RegisterType<CommonRegistrySettings>().SingleInstance().As<ICommonSettings>();
        }

        builder.RegisterType<SubscriptionChannelInformation>()
            .SingleInstance()
            .AsImplementedInterfaces()
            .AutoActivate();

        // AutoActivate builds this singleton while the container is being built, so
        // Instances.BuildConfiguration is assigned before any code reads it through the static
        // holder.
        builder.RegisterType<BuildConfigurationWrapper>()
            .SingleInstance()
            .AsImplementedInterfaces()
            .AutoActivate()
            .OnActivated(args => Instances.BuildConfiguration = args.Instance);
        // Forwards the ICommonSettings singleton as ISettings and IReadOnlySettings, so all three
        // interfaces yield the same object.
        builder.Register(context => context.Resolve<ICommonSettings>())
            .As<ISettings>()
            .As<IReadOnlySettings>()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(args => Instances.Settings = args.Instance);
    }
}
