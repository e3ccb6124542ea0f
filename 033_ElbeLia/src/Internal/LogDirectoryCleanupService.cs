/*
 * Deletes old files from the logs directory without holding up startup. Initialize starts
 * CleanLogsDirectoryAsync through the JoinableTaskFactory and discards the task. That method moves
 * to the thread pool and computes a cutoff 28 days before the injected clock's time. It then
 * passes the cleaner a predicate that selects files whose last-write time is earlier than the
 * cutoff. Failures while scheduling or while cleaning are logged as errors and not rethrown.
 */
using System;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace ElbeLia.Internal
{
    /// <summary>
    /// Removes log files older than the retention period from the logs directory.
    /// </summary>
    internal sealed class LogDirectoryCleanupService : IInitializable
    {
        private static readonly TimeSpan LogRetentionPeriod = TimeSpan.FromDays(28);

        private readonly ILogsDirectory logsDirectory;
        private readonly IFileSystemCleaner fileSystemCleaner;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly ILogger logger;
        /// <summary>
        /// The public constructor supplies DateTime.UtcNow here, and the internal constructor lets
        /// a caller fix the time, which moves the cutoff with it.
        /// </summary>
        private readonly Func<DateTime> utcNow;

        public LogDirectoryCleanupService(ILogsDirectory logsDirectory, IFileSystemCleaner fileSystemCleaner, JoinableTaskFactory joinableTaskFactory, ILogger logger)
            : this(logsDirectory, fileSystemCleaner, joinableTaskFactory, logger, () => DateTime.UtcNow)
        {
        }

        internal LogDirectoryCleanupService(ILogsDirectory logsDirectory, IFileSystemCleaner fileSystemCleaner, JoinableTaskFactory joinableTaskFactory, ILogger logger, Func<DateTime> utcNow)
        {
            this.logsDirectory = logsDirectory;
            this.fileSystemCleaner = fileSystemCleaner;
            this.joinableTaskFactory = joinableTaskFactory;
            // ForContext tags every entry written through this logger with this class as its
            // source context.
            this.logger = logger.ForContext<LogDirectoryCleanupService>();
            this.utcNow = utcNow;
        }

        public void Initialize()
        {
            try
            {
                // Forget discards the joinable task, so Initialize returns before cleanup
                // finishes. This catch therefore covers only failures in starting the task,
                // because CleanLogsDirectoryAsync catches its own errors.
                this.joinableTaskFactory.RunAsync(this.CleanLogsDirectoryAsync).Forget();
            }
            catch (Exception exception)
            {
                this.logger.Error(exception, "Failed to schedule log directory cleanup");
            }
        }

        internal async Task CleanLogsDirectoryAsync()
        {
            try
            {
                // Awaiting the default scheduler continues on a thread-pool thread, so the
                // file-system work does not run on the thread that called Initialize.
                await TaskScheduler.Default;

                string path = this.logsDirectory.Path;
                // If the clock reads day 30, the cutoff is day 2. A file last written on day 1
                // matches, but one written exactly at the cutoff does not, because the comparison
                // is strict.
                DateTime cutoffUtc = this.utcNow().Subtract(LogRetentionPeriod);
                this.fileSystemCleaner.TryCleanDirectory(path, file => file.LastWriteTimeUtc < cutoffUtc);
            }
            catch (Exception exception)
            {
                this.logger.Error(exception, "Failed to clean up old logs");
            }
        }
    }
}
