/*
 * Registers the main configuration services as singletons: API URI override and detailed logging
 * parsers, OIDC settings, telemetry relay settings, credit URL builders, API URI settings, a file
 * system wrapper and environment settings. Three of them are auto-activated, so their OnActivated
 * callbacks fill the matching static Instances properties as soon as the container is built.
 */
using Autofac;
using Autofac.Core;
using Zaldaren.Configuration.Internal;
using Zaldaren.Doubles.IO;

namespace Zaldaren.Configuration;

public sealed class Module : Autofac.Module
{
    protected override void Load(Autofac.ContainerBuilder builder)
    {
        base.Load(builder);
        builder.RegisterType<FileSystemApiUriOverrideParser>()
            .AsImplementedInterfaces()
            .SingleInstance();
        builder.RegisterType<FileSystemDetailedDetailedApiLoggingParser>()
            .AsImplementedInterfaces()
            .SingleInstance();
        builder.RegisterType<OidcConfig>().AsImplementedInterfaces().SingleInstance();
        // Registered only as its concrete type, so consumers must ask for TelemetryRelaySettings
        // itself rather than an interface.
        builder.RegisterType<TelemetryRelaySettings>().SingleInstance();
        builder.RegisterType<CreditAllocationUrlBuilder>()
            .AsImplementedInterfaces()
            .SingleInstance();
        builder.RegisterType<CreditCheckoutUrlBuilder>()
            .AsImplementedInterfaces()
            .SingleInstance();
        builder.RegisterType<ApiUriSettingsService>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(
                args => { Instances.ApiUriSettingsService = args.Instance; });
        builder.RegisterType<FileSystemWrapper>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(args => { Instances.FileSystem = args.Instance; });
        // MinimalErrorReporterModule registers the same type; if both modules load, Autofac makes
        // the later registration the default.
        builder.RegisterType<ThreeSixtyEnvironmentSettings>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate()
            .OnActivated(
                args => { Instances.ThreeSixtyEnvironmentSettings = args.Instance; });
    }
}
