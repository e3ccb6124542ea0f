/*
 * Queues review backups, persists each job's arguments, and runs the jobs one at a time on a
 * background joinable task, but only while the status client reports a connected state. The
 * constructor reloads persisted jobs and starts processing, and EnqueueBackupAsync persists and
 * adds a new job, restarting processing if it has stopped. The job list, the running flag and the
 * current queue task are only changed under the write lock. Each job keeps its own doubling retry
 * delay, and the manager's queueRetryInterval doubles after failures up to an hour and resets once
 * a job's metadata is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.ThreeSixty.Core.Internal.Review {
    internal class ReviewBackupManager : IReviewBackupManager {
        /// <summary>
        /// Lower bound of queueRetryInterval, and the value it is reset to after a job's metadata
        /// is deleted.
        /// </summary>
        private const double MinimumDelaySeconds = 10;
        /// <summary>
        /// Upper cap for queueRetryInterval; BackupJob also uses it as its give-up threshold for
        /// delayTime.
        /// </summary>
        private const double MaximumDelaySeconds = 3600;
        /// <summary>
        /// Cancelled on application exit, which stops any pending waits, delays and backups in the
        /// queue task.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Only write locks are taken; the lock guards backupJobs, isJobQueueRunning and queueTask
        /// together, so checking the flag and starting a task is atomic.
        /// </summary>
        private readonly AsyncReaderWriterLock asyncLock;
        private readonly IBackupExecutionWrapper       backupExecutionWrapper;
        private readonly IBackupPersistence            backupPersistence;
        private readonly IStatusClient                 statusClient;
        private readonly ITaskFactory                  taskFactory;
        private readonly IErrorReporter                errorReporter;
        private readonly JoinableTaskFactory           joinableTaskFactory;
        private readonly ISerializer                   serializer;
        private readonly IServiceOriginatedNotifier    serviceOriginatedNotifier;
        private readonly Serilog.ILogger               logger;
        /// <summary>
        /// This is the queue of backup jobs waiting to execute.
        /// </summary>
        private readonly LinkedList<BackupJob> backupJobs = new LinkedList<BackupJob>();
        // Use queue and wait strategies similar to BaseDesktopManager.QueueAsync to launch
        // queue processing task with exponential back off when services are unavailable.
        private         bool isJobQueueRunning;
        /// <summary>
        /// The most recently started processing task; it is joined before being replaced so that an
        /// exception from a faulted run gets logged.
        /// </summary>
        private         JoinableTask        queueTask;

        // Exponential back off for queue. Start with a default value of 10 seconds.
        private double queueRetryInterval = MinimumDelaySeconds;

        public ReviewBackupManager(
            IBackupExecutionWrapper     backupExecutionWrapper,
            IBackupPersistence          backupPersistence,
            IStatusClient               statusClient,
            ITaskFactory                taskFactory,
            IErrorReporter              errorReporter,
            JoinableTaskFactory         jtf,
            IServiceOriginatedNotifier  serviceOriginatedNotifier,
            IBackupDirectoryCleaner     backupDirectoryCleaner,
            Serilog.ILogger             logger
        ) {
            serializer                      = new RubyCaseJsonConvertSerializer();
            this.backupExecutionWrapper     = backupExecutionWrapper;
            this.backupPersistence          = backupPersistence;
            this.statusClient               = statusClient;
            this.taskFactory                = taskFactory;
            this.errorReporter              = errorReporter;
            this.joinableTaskFactory        = jtf;
            // The lock is bound to the JoinableTaskContext so that awaiting it cooperates with
            // joinable tasks instead of deadlocking the main thread.
            this.asyncLock                  = new AsyncReaderWriterLock(jtf.Context);
            this.serviceOriginatedNotifier  = serviceOriginatedNotifier;
            this.logger                     = logger;
            cancellationTokenSource         = new CancellationTokenSource();
            // First, enqueue any existing backup jobs due to having stopped the desktop service.
            // Now, start processing
            this.isJobQueueRunning  = true;
            // The flag is set before the task starts, so an EnqueueBackupAsync that runs during
            // startup only adds to the list and does not start a second processor.
            this.queueTask          = this.joinableTaskFactory.RunAsync(async () => {
                try {
                    // Persisted jobs come back as plain arguments and are rebuilt into BackupJob
                    // objects with their start time set to now.
                    var existingJobs = await backupPersistence.ReadAsync().ConfigureAwait(false);
                    using (await this.asyncLock.WriteLockAsync()) {
                        foreach (var job in existingJobs.Select((BackupArgs job) => new BackupJob(backupExecutionWrapper, job, taskFactory, serviceOriginatedNotifier, logger: logger.ForContext<BackupJob>()))) {
                            backupJobs.AddLast(job);
                        }
                    }
                } catch (Exception e) {
                    // A read failure is logged and reported, but processing still starts below so
                    // that newly enqueued jobs run.
                    logger.Error(e, "Failed to read persisted backup metadata");
                    this.errorReporter.SendSilentlyAsync(e).Forget();
                }
                // Reached whether or not reading succeeded.
                await this.ProcessQueueAsync(cancellationTokenSource.Token).ConfigureAwait(false);
            });
            // Clean old backups in parallel.
            this.joinableTaskFactory.RunAsync(backupDirectoryCleaner.CleanAsync).Forget();

            // The exit handler is only attached when a message loop is running on this thread.
            if (System.Windows.Forms.Application.MessageLoop) {
                // This block is to prevent unit tests from failing because the thread has no message pump
                System.Windows.Forms.Application.ApplicationExit += (a, b) => cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// If persisting fails the job is still queued in memory, so it runs in this session but is
        /// not restored after a restart.
        /// </summary>
        public async Task EnqueueBackupAsync(ObjectContentJson objectContentJson) {
            var job = serializer.Deserialize<BackupArgs>(objectContentJson.Value);
            // Save new backup task as a persistent state.
            try {
                await backupPersistence.AddAsync(job).ConfigureAwait(false);
            } catch (Exception e) {
                logger.Error(e, "Failed to persist backup metadata for backup {@BackupArgs}", job);
                this.errorReporter.SendSilentlyAsync(e).Forget();
            }
            using (await this.asyncLock.WriteLockAsync()) {
                this.backupJobs.AddLast(new BackupJob(backupExecutionWrapper, job, taskFactory, serviceOriginatedNotifier, logger: logger.ForContext<BackupJob>()));
                // A false flag means the previous processor either drained the list or threw; it
                // is joined first so that its exception is surfaced, then a new processor is
                // started.
                if (this.isJobQueueRunning == false) {
                    await this.SafeJoinAsync().ConfigureAwait(false);
                    this.isJobQueueRunning = true;
                    this.queueTask = this.joinableTaskFactory.RunAsync(() => this.ProcessQueueAsync(this.cancellationTokenSource.Token));
                }
            }
        }

        /// <summary>
        /// Returns the current processor task so callers can await queue completion.
        /// </summary>
        internal JoinableTask GetQueueTaskAsync() => this.queueTask;
        
        /// <summary>
        /// Clears the running flag when the core loop throws, including on cancellation, so that
        /// the next enqueue restarts processing; the exception is rethrown and later observed by
        /// SafeJoinAsync.
        /// </summary>
        private async Task ProcessQueueAsync(CancellationToken token) {
            try {
                await ProcessQueueCoreAsync(token).ConfigureAwait(false);
            } catch (Exception) {
                using (await this.asyncLock.WriteLockAsync()) {
                    this.isJobQueueRunning = false;
                }
                throw;
            }
        }

        private async Task ProcessQueueCoreAsync(CancellationToken token) {
            while (true) {
                // Checked before every job, so the queue pauses while the connection is down.
                await WaitForServicesAsync(token).ConfigureAwait(false);
                BackupJob backupJob;
                using (await this.asyncLock.WriteLockAsync(token)) {
                    // The flag is cleared inside the same lock as the empty check, so a concurrent
                    // enqueue either adds first and is processed or sees false and starts a new
                    // processor.
                    if (this.backupJobs.First == null) {
                        this.isJobQueueRunning = false;
                        return;
                    }

                    // The job with the earliest ExpectedStartTime is picked, not the head of the
                    // list, so a failed job pushed into the future lets others run first.
                    backupJob = this.backupJobs.OrderBy(j => j.ExpectedStartTime).First();
                    // The job leaves the list while it runs and is only re-added through
                    // RetryAsync.
                    this.backupJobs.Remove(backupJob);
                }

                // True means the job is finished: it succeeded, its project file was missing, or
                // it was given up.
                if (await backupJob.DoBackupAsync(token).ConfigureAwait(false)) {
                    // Retry strategy is closed. Clean up backup metadata file.
                    if (await TryDeleteJobAsync(backupJob).ConfigureAwait(false)) {
                        // Deleting backupArgs was successful.
                        queueRetryInterval = MinimumDelaySeconds;
                    } else {
                        // It didn't get deleted so lets wait a little and then retry
                        await taskFactory.Delay(TimeSpan.FromSeconds(queueRetryInterval), token).ConfigureAwait(false);
                        // Re-queuing a backed-up job makes the next attempt find the project file
                        // already deleted, return true at once, and try the metadata deletion
                        // again.
                        await RetryAsync(backupJob, token).ConfigureAwait(false);
                        // With repeated failures the interval goes 10, 20, 40, ... 2560, then is
                        // capped at 3600 seconds.
                        queueRetryInterval = Math.Min(MaximumDelaySeconds, queueRetryInterval * 2);
                    }
                } else {
                    // Since bakup was not successful we should retry.
                    await this.taskFactory.Delay(TimeSpan.FromSeconds(queueRetryInterval), token).ConfigureAwait(false);
                    await this.RetryAsync(backupJob, token).ConfigureAwait(false);
                    queueRetryInterval = Math.Min(MaximumDelaySeconds, queueRetryInterval * 2);
                }
            }
        }

        /// <summary>
        /// Usually called from inside the running processor, where the flag is still true, so it
        /// just re-adds the job; it only starts a new processor if the flag was cleared.
        /// </summary>
        private async Task RetryAsync(BackupJob job, CancellationToken token) {
            async Task queueTask() => await this.ProcessQueueAsync(token).ConfigureAwait(false);
            using (await this.asyncLock.WriteLockAsync(token)) {
                // Start a new queue task to resume.
                this.backupJobs.AddLast(job);
                if (this.isJobQueueRunning == false) {
                    await this.SafeJoinAsync().ConfigureAwait(false);
                    this.isJobQueueRunning = true;
                    this.queueTask = this.joinableTaskFactory.RunAsync(queueTask);
                }
            }
        }

        /// <summary>
        /// Swallows the previous processor's exception after logging and reporting it, so that
        /// starting a new processor is not blocked.
        /// </summary>
        private async Task SafeJoinAsync() {
            try {
                await this.queueTask.JoinAsync().ConfigureAwait(false);
            } catch (Exception e) {
                // This is caused when the queue task throws.
                // Logging it here, so that it's caught by Serilog.
                logger.Error(e, $"Unhandled queue exception caught when joining!");
                this.errorReporter.SendSilentlyAsync(new Exception($"ReviewBackupManager.EnqueueBackupAsync: Unhandled queue exception caught when joining",e)).Forget();
            }
        }

        /// <summary>
        /// Pairs one set of backup arguments with its own retry schedule; a job may be run several
        /// times until DoBackupAsync returns true.
        /// </summary>
        private sealed class BackupJob {
            private readonly IBackupExecutionWrapper backupExecutionWrapper;
            private readonly ITaskFactory taskFactory;
            private readonly IServiceOriginatedNotifier serviceOriginatedNotifier;
            private readonly Serilog.ILogger logger;

            /// <summary>
            /// Doubled after each failure: 120, 240, 480, 960, 1920, 3840 seconds; the failure seen
            /// while at 3840 is no longer below 3600, so the job is given up on its sixth failure.
            /// </summary>
            private TimeSpan delayTime = TimeSpan.FromSeconds(120);
            
            public DateTime ExpectedStartTime { get; private set; }

            public BackupArgs BackupArgs { get; }

            public BackupJob(IBackupExecutionWrapper backupExecutionWrapper,
                BackupArgs backupArgs,
                ITaskFactory taskFactory,
                IServiceOriginatedNotifier serviceOriginatedNotifier,
                Serilog.ILogger logger) {
                this.BackupArgs = backupArgs;
                // Starting at now means a new or restored job is eligible to run at once.
                this.ExpectedStartTime = DateTime.Now;
                this.backupExecutionWrapper = backupExecutionWrapper;
                this.taskFactory = taskFactory;
                this.serviceOriginatedNotifier = serviceOriginatedNotifier;
                this.logger = logger;
            }

            public async Task<bool> DoBackupAsync(CancellationToken token) {
                try {
                    // A start time already in the past gives a negative span, and the wait is
                    // skipped.
                    var delay = ExpectedStartTime - DateTime.Now;
                    if (delay > TimeSpan.Zero) {
                        await taskFactory.Delay(delay, token).ConfigureAwait(false);
                    }
                            
                    // Before backup, check if project file aleady exists.
                    // This should happen when there was unexpected state.
                    if (System.IO.File.Exists(this.BackupArgs.ProjectFile) == false) {
                        logger.Error($"Unexpected state of trying to backup a project file that doesn't exist for backup job {{@BackupArgs}}", this.BackupArgs);
                        // Returning true, so that the job can be marked as completed, since
                        // backup job fails due to project file not existing.
                        return true;
                    }

                    serviceOriginatedNotifier.SendNotification(
                        new NotificationArgs(
                            Zaldaren.Resources.Properties.Resources.TitleStartingBackup,
                            string.Format(
                                Zaldaren.Resources.Properties.Resources.MessageStartingBackup,
                                this.BackupArgs.ProjectTitle
                            ),
                            false,
                            RemotedToolTipIcon.Info
                        )
                    );

                    // The project file is deleted only after the backup call returns without
                    // throwing.
                    await backupExecutionWrapper.BackupAsync(this.BackupArgs, token).ConfigureAwait(false);
                    // Backup processdure is done, so project file should be deleted now.
                    if (System.IO.File.Exists(this.BackupArgs.ProjectFile)) {
                        System.IO.File.Delete(this.BackupArgs.ProjectFile);
                    }

                    serviceOriginatedNotifier.SendNotification(
                        new NotificationArgs(
                            Zaldaren.Resources.Properties.Resources.TitleFinishingBackup,
                            string.Format(
                                Zaldaren.Resources.Properties.Resources.MessageFinishingBackup,
                                this.BackupArgs.ProjectTitle
                            ),
                            false,
                            RemotedToolTipIcon.Info
                        )
                    );
                    return true;
                } catch (Exception e) {
                    // Any exception, a cancelled delay included, counts as a failure and moves the
                    // start time forward by the current delayTime.
                    ExpectedStartTime = DateTime.Now + delayTime;
                    logger.Error(e, $"backup job for {{@BackupArgs}} failed. Delaying for {{DelayTime}}. Expecting to start at or after {{ExpectedStartTime}}", BackupArgs, delayTime, ExpectedStartTime);

                    serviceOriginatedNotifier.SendNotification(
                        new NotificationArgs(
                            Zaldaren.Resources.Properties.Resources.TitleErrorDuringBackup,
                            string.Format(
                                Zaldaren.Resources.Properties.Resources.MessageErrorDuringBackup, 
                                this.BackupArgs.ProjectTitle, 
                                delayTime
                            ),
                            false,
                            RemotedToolTipIcon.Error
                        )
                    );
                    // Below the cap the delay is doubled and false is returned so the queue
                    // retries the job.
                    if (delayTime.TotalSeconds < MaximumDelaySeconds) {
                        delayTime = TimeSpan.FromSeconds(delayTime.TotalSeconds * 2);
                    } else {
                        // Give up.
                        logger.Error(e, $"backup job for {{@BackupArgs}} failed too many times and giving up! The backup file may still exist locally at {{BackupArgsProjectFile}}.", BackupArgs, BackupArgs.ProjectFile);

                        serviceOriginatedNotifier.SendNotification(
                            new NotificationArgs(
                                Zaldaren.Resources.Properties.Resources.TitleCriticalDuringBackup,
                                string.Format(
                                    Zaldaren.Resources.Properties.Resources.MessageCriticalDuringBackup,
                                    this.BackupArgs.ProjectTitle
                                ),
                                false,
                                RemotedToolTipIcon.Warning,
                                Zaldaren.Resources.Properties.Resources.ContactUsUrl
                            )
                        );
                        // Return true, so that this backup won't be part of retry strategy
                        return true;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// We wait for the services to start in case they are restarting too.
        /// </summary>
        private async Task WaitForServicesAsync(CancellationToken token) {
            // Probes are spaced 0.5, 1, 2, 4 ... seconds apart, capped at 3600; the local constant
            // hides the class constant of the same value.
            var delay = 0.5; // Start with half a second.
            const double MaximumDelaySeconds = 3600;  // One hour.
            // No timeout is implemented because we won't be able to trigger this code if the services are not started.
            while (await statusClient.GetTeamSlidesAsync().ConfigureAwait(false) != Zaldaren.ThreeSixty.Model.ConnectionStatus.Connected) {
                await taskFactory.Delay(TimeSpan.FromSeconds(delay), token).ConfigureAwait(false);
                delay = Math.Min(delay * 2, MaximumDelaySeconds);
            }
        }

        /// <summary>
        /// Returns true iif job was deleted. Otherwise, the caller should try again.
        /// </summary>
        private async Task<bool> TryDeleteJobAsync(BackupJob job) {
            try {
                await backupPersistence.DeleteAsync(job.BackupArgs).ConfigureAwait(false);
                return true;
            } catch (Exception e) {
                logger.Error(e, "Failed to delete persisted backup metadata for backup {@JobBackupArgs}", job.BackupArgs);
                // Failed to delete job.
                errorReporter.SendSilentlyAsync(new Exception($"{nameof(ReviewBackupManager)}.{nameof(EnqueueBackupAsync)}: Failed to delete persisted backup metadata for backup {job.BackupArgs}", e)).Forget();
            }

            return false;
        }
    }
}
