/*
 * Runs TeamSlides review backups: each BackupArgs gets a state machine that first uploads the
 * project file as a package and then creates backup metadata pointing at that package. The machine
 * stays in a dictionary keyed by BackupArgs until a backup succeeds. A call that fails partway
 * therefore leaves it in place, and the next call with equal args resumes it. Because the package
 * key and checksum live on the machine, a retry after a successful upload skips the upload and
 * only repeats the metadata step.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Serilog;
using SerilogTracing;

namespace Zaldaren.ThreeSixty.Core.Internal.Review
{
    /// <summary>
    /// Handles all of the TeamSlides BackupTask events
    /// </summary>
    internal class TeamSlidesBackupExecution : IBackupExecutionWrapper
    {
        private const int MaxNameLength = 255;

        private readonly IBackups backups;

        private readonly ILogger logger;

        private readonly Zaldaren.IO.ISerializer serializer;

        private readonly Dictionary<BackupArgs, TeamSlidesBackupStateMachine> backupStateMachines =
            new Dictionary<BackupArgs, TeamSlidesBackupStateMachine>();

        public TeamSlidesBackupExecution(IBackups backups, ILogger logger)
        {
            this.backups = backups;
            this.logger = logger;

            serializer = new IO.RubyCaseJsonConvertSerializer();
        }

        /// <inheritdoc />
        public async Task<bool> BackupAsync(BackupArgs backupArgs, CancellationToken token)
        {
            // Finds a machine only when an earlier call with equal BackupArgs threw before
            // reaching the removal below.
            if (!backupStateMachines.TryGetValue(backupArgs, out var stateMachine))
            {
                stateMachine = new TeamSlidesBackupStateMachine(backupArgs, serializer, backups,
                    logger.ForContext<TeamSlidesBackupStateMachine>());
                backupStateMachines[backupArgs] = stateMachine;
            }

            await stateMachine.BackupAsync(token).ConfigureAwait(false);

            // Reached only on success; an exception skips this line, so the machine and its
            // package key survive for a retry.
            backupStateMachines.Remove(backupArgs);

            // Failure is reported by the thrown exception, never by false.
            return true;
        }

        private sealed class TeamSlidesBackupStateMachine
        {
            private readonly BackupArgs backupArgs;

            private readonly IO.ISerializer serializer;

            private readonly IBackups backups;

            private readonly ILogger logger;

            private string packageKey;

            private string packageChecksum;

            private int attempt;

            public TeamSlidesBackupStateMachine(BackupArgs backupArgs, IO.ISerializer serializer, IBackups backups, ILogger logger)
            {
                this.backupArgs = backupArgs;
                this.serializer = serializer;
                this.backups = backups;
                this.logger = logger;
            }

            public async Task BackupAsync(CancellationToken token)
            {
                // Logs attempt before incrementing it, so the first run shows 0 and the first
                // retry 1.
                using var @_ = logger.StartActivity("Review Backups: Beginning backup attempt {attempt} for {backupArgs}", attempt, backupArgs);
                attempt++;

                // Get the folder structure
                var folder = new BackupFolder
                {
                    ProjectId = backupArgs.ProjectId
                };

                // The Name field is this JSON form of a folder holding only the project id.
                var folderName = serializer.Serialize(folder);

                // Null until an upload has returned; key and checksum are assigned together after
                // the await, so a failed upload leaves both null and the next attempt uploads
                // again.
                if (packageKey is null)
                {
                    logger.Information("Review Backups: Uploading {backupArgs.ProjectFile} to teamBackups", backupArgs.ProjectFile);
                    var uploadChecksum = FileChecksumCalculator.GetChecksum(backupArgs.ProjectFile);
                    // The Progress has no handler, so upload progress reports are dropped.
                    var key = await backups.UploadPackageAsync(backupArgs.ProjectFile, new Progress<int>(), token).ConfigureAwait(false);
                    packageChecksum = uploadChecksum;
                    packageKey = key;
                    logger.Information("Review Backups: Upload succeeded, got package key {packageKey}", packageKey);
                }
                else
                {
                    logger.Information("Review Backups: This is a retry for package key {packageKey}", packageKey);
                }

                // The checksum is the one taken when the package was uploaded, so it matches the
                // package key even on a retry.
                var checksum = packageChecksum;

                var data = new BackupMetadata
                {
                    Description = serializer.Serialize(backupArgs.ReviewResponse),
                    FolderId = null,
                    PackageKey = packageKey,
                    PackageChecksum = checksum,
                    Name = folderName,
                    SourceId = backupArgs.ProjectId,
                    Slides = backupArgs.Slides,
                    IsBackup = true,
                    ItemId = backupArgs.ReviewResponse.Id,
                    VersionId = backupArgs.ReviewResponse.VersionId
                };

                var meta = serializer.Serialize(data);
                logger.Information("Review Backups: Uploading to TeamSlides with metadata {meta}", meta);
                // No token is passed, so cancellation doesn't reach this step; if it throws, the
                // stored package key is reused next time.
                await backups.CreateBackupAsync(data).ConfigureAwait(false);
                logger.Information("Review Backups: Upload success for metadata {meta}", meta);
            }
        }
    }
}
