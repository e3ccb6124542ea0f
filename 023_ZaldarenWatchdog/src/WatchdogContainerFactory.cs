/*
 * Builds the container from which Program resolves the logger, error-reporting client,
 * WatchdogService and analytics shutdown. Modules are registered in a fixed sequence:
 * configuration startup, error-reporting startup, their two reporter modules, analytics, and
 * finally the watchdog module. The watchdog module receives the parsed config and the logs
 * directory. The container is returned as an ILifetimeScope, and Main disposes it after the
 * analytics flush.
 */
using Zaldaren.Analytics;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.ErrorReporting;
using Autofac;
using Zaldaren.Model;

namespace Zaldaren.Watchdog;

/// <summary>
/// Builds a minimal Autofac container for the out-of-process watchdog: error reporting, analytics
/// and the watchdog's own registrations.
/// </summary>
static class WatchdogContainerFactory
{
    public static ILifetimeScope Create(WatchdogConfig config, ILogsDirectory logsDirectory)
    {
        var builder = new ContainerBuilder();

        // Same-named modules come from two namespaces.
        builder.RegisterModule(new Configuration.MinimalErrorReporterStartupModule(handleLoggingInternally: false));
        // Error reports are sent synchronously, and the release and dist are both tagged
        // "Zaldaren.Watchdog".
        builder.RegisterModule(new ErrorReporting.MinimalErrorReporterStartupModule(
            product: Product.StandardAndTE,
            sendSynchronous: true,
            logsDirectory: logsDirectory,
            releaseName: "Zaldaren.Watchdog",
            dist: "Zaldaren.Watchdog"));
        builder.RegisterModule(new Configuration.MinimalErrorReporterModule());
        // Development mode is set from whether a debugger is attached when the container is built.
        builder.RegisterModule(new ErrorReporting.MinimalErrorReporterModule(isDev: System.Diagnostics.Debugger.IsAttached));
        builder.RegisterModule(new MinimalAnalyticsModule());
        builder.RegisterModule(new WatchdogModule(config, logsDirectory));

        return builder.Build();
    }
}
