using System;
using System.IO;
using Zaldaren.Configuration.Subscriptions;
using Serilog;
using Serilog.Extensions.Logging;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// The process's log file, open for the life of the instance: "{prefix}.log" in the logs
    /// directory. It becomes Serilog's global logger and the target of Logging.LoggerFactory, so the
    /// named area loggers write to it too. Disposing flushes and closes the file.
    /// </summary>
    public sealed class ApplicationLog : IDisposable
    {
        private static readonly string[] EventLogChannels = { "canary", "dev", "beta", "stable" };

        public ApplicationLog(string prefix, ILogsDirectory logsDirectory)
        {
            var logFilePath = Path.Combine(logsDirectory.Path, prefix + ".log");
            Serilog.Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .Enrich.FromLogContext()
                .WriteTo.File(logFilePath, shared: true)
                .CreateLogger();
            Logging.LoggerFactory.AddProvider(new SerilogLoggerProvider(Serilog.Log.Logger, dispose: false));
        }

        /// <summary>
        /// The event log is added for the released and internal test channels, not for local
        /// developer builds.
        /// </summary>
        public static bool ShouldAddEventLog(ISubscriptionChannelInformation subscriptionChannelInformation)
        {
            return Array.IndexOf(EventLogChannels, subscriptionChannelInformation.RawChannelId.ToLowerInvariant()) >= 0;
        }

        public void Dispose()
        {
            Serilog.Log.CloseAndFlush();
        }
    }
}
