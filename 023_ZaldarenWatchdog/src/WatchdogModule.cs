/*
 * Registers the watchdog's object graph in Autofac, with every component a single instance for the
 * container's lifetime. The diagnostics collector is bound to the launcher-supplied logs directory
 * and parent PID. The composite inspector wraps a live-process inspector and a dump inspector, and
 * the hang sampler and incident reporter consume it. WatchdogService is built last from the
 * resolved reporter, the metrics-URI observable and upload context, plus a startup context holding
 * the channel and version keys the reporter later reads.
 */
using Zaldaren;
using Zaldaren.Analytics;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Watchdog.Inspection;
using Autofac;
using Serilog;

namespace Zaldaren.Watchdog;

/// <summary>
/// Shared Autofac registrations used by both the startup and watched long-lived watchdog entry points.
/// </summary>
internal sealed class WatchdogModule : Autofac.Module
{
    private readonly WatchdogConfig config;
    private readonly ILogsDirectory logsDirectory;

    public WatchdogModule(WatchdogConfig config, ILogsDirectory logsDirectory)
    {
        this.config = config;
        this.logsDirectory = logsDirectory;
    }

    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);
        builder.Register(ctx => new DiagnosticsCollector(logsDirectory.Path, logger: ctx.Resolve<ILogger>(), parentProcessId: config.ParentPid))
            .AsSelf().SingleInstance();
        // The live-process inspector is listed before the dump inspector in the composite.
        builder.Register(ctx => new CompositeProcessInspector(
                [
                    new ClrMdLiveProcessInspector(ctx.Resolve<ILogger>()),
                    new ClrMdDumpInspector(ctx.Resolve<ILogger>())
                ],
                ctx.Resolve<ILogger>()))
            .As<IProcessInspector>()
            .SingleInstance();
        builder.Register(ctx => new HangStackSampler(ctx.Resolve<IProcessInspector>(), ctx.Resolve<ILogger>()))
            .AsSelf()
            .SingleInstance();
        // Registered both as itself and as the observable, so WatchdogService's Update calls reach
        // the same instance that analytics subscribers observe.
        builder.RegisterType<WatchdogMetricsUriObservable>().AsSelf().As<IObservable<IMetricsUri>>().SingleInstance();
        builder.RegisterType<WatchdogAnalytics>().As<IWatchdogAnalytics>().SingleInstance();
        builder.RegisterType<CrashDumpUploader>().As<ICrashDumpUploader>().SingleInstance();
        builder.RegisterType<WatchdogIncidentReporter>().As<IWatchdogIncidentReporter>().SingleInstance();
        // The upload settings are read once when first resolved, and uploads are enabled exactly
        // when the privacy setting is not opted out.
        builder.Register(ctx => new WatchdogUploadContext
            {
                UseStage = ctx.Resolve<INetworkEnvironmentSettingsSource>().UseStage,
                InstallationId = ctx.Resolve<IIdentification>().InstallationId,
                IsEnabled = !ctx.Resolve<IPrivacySetting>().OptedOut,
            })
            .AsSelf()
            .SingleInstance();
        builder.Register(ctx =>
            {
                var productInformation = ctx.Resolve<IProductInformation>();
                var processContext = new Dictionary<string, string>
                {
                    ["channel"] = ctx.Resolve<ISubscriptionChannelInformation>().RawChannelId,
                    ["version"] = new Version(
                            productInformation.BuildConfigurationMajorVersion,
                            productInformation.AssemblyVersion.Minor,
                            productInformation.AssemblyVersion.Build,
                            productInformation.AssemblyVersion.Revision)
                        .ToString()
                };

                // The service receives the same singleton upload context and observable that the
                // rest of the graph resolves.
                return new WatchdogService(
                    config.ParentPid,
                    ctx.Resolve<IWatchdogIncidentReporter>(),
                    ctx.Resolve<WatchdogMetricsUriObservable>(),
                    ctx.Resolve<ILogger>(),
                    initialUploadContext: ctx.Resolve<WatchdogUploadContext>(),
                    initialStartupContext: processContext);
            })
            .AsSelf()
            .SingleInstance();
    }
}
