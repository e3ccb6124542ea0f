using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Api.CloudManager;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.CloudProjects;

/// <summary>
/// One account's cloud projects: stages and commits saves into the project's outbox, pushes them to
/// the cloud in the background, and opens a project by rebuilding its local file from the cloud's
/// manifest. Calls name the project; its records are the account's <see cref="CloudProjectRecordStore"/>.
/// </summary>
internal sealed class CloudProjectSyncService : IDisposable
{
    private const string ManagedFileExtension = ".story";

    private static readonly TimeSpan DefaultStallTimeout = TimeSpan.FromMinutes(2);
    private static readonly TimeSpan LockTimeout = TimeSpan.FromSeconds(30);
    private static readonly TimeSpan PushRetryDelay = TimeSpan.FromMinutes(1);
    private static readonly TimeSpan OutboxMinimumAge = TimeSpan.FromDays(7);

    private readonly Lazy<ICloudManager> cloudManager;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly ILogger logger;
    private readonly string accountKey;
    private readonly CloudProjectRecordStore records;
    private readonly string managedFileDirectory;
    private readonly Func<TimeSpan, CancellationToken, Task> backgroundDelayAsync;
    private readonly TimeSpan stallTimeout;
    private readonly IDisposable sessionSubscription;
    private readonly CancellationTokenSource disposal = new();
    private readonly JoinableTaskCollection pushes;
    private readonly object noticesLock = new();
    private volatile string? userId;

    public CloudProjectSyncService(
        Lazy<ICloudManager> cloudManager,
        JoinableTaskFactory joinableTaskFactory,
        ILogger logger,
        IObservable<ISession> sessionObservable,
        string accountKey,
        CloudProjectRecordStore records,
        string managedFileDirectory,
        Func<TimeSpan, CancellationToken, Task> backgroundDelayAsync,
        TimeSpan? pushStallTimeout)
    {
        this.cloudManager = cloudManager;
        pushes = joinableTaskFactory.Context.CreateCollection();
        this.joinableTaskFactory = joinableTaskFactory.Context.CreateFactory(pushes);
        this.logger = logger.ForContext<CloudProjectSyncService>();
        this.accountKey = accountKey;
        this.records = records;
        this.managedFileDirectory = managedFileDirectory;
        this.backgroundDelayAsync = backgroundDelayAsync;
        stallTimeout = pushStallTimeout ?? DefaultStallTimeout;
        // The notices name their owner by user id; the account knows only its key, so the id is
        // taken from the session of this account's user.
        sessionSubscription = sessionObservable.Subscribe(session =>
        {
            if (session?.UserId is { Length: > 0 } id && CloudProjectPaths.GetAccountKey(id) == accountKey)
                userId = id;
        });
    }

    public event EventHandler<EventArgs<CloudProjectNotice>>? NoticeRaised;

    public async Task<CloudProjectCreateResult> CreateProjectAsync(string title, CancellationToken cancellationToken)
    {
        CloudManagerProject project;
        try
        {
            project = await cloudManager.Value.CreateProjectAsync(CloudProjectTitle.Clamp(title ?? string.Empty), cancellationToken).ConfigureAwait(false);
        }
        catch (Exception exception) when (!cancellationToken.IsCancellationRequested)
        {
            logger.Warning(exception, "A cloud project could not be created");
            return new CloudProjectCreateResult { Status = CloudProjectSaveStatus.Failed };
        }

        records.Save(project.ProjectId, new CloudProjectRecordStore.Record { Creation = new CloudProjectCreation { CreatedAt = DateTimeOffset.UtcNow } });
        return new CloudProjectCreateResult { Status = CloudProjectSaveStatus.Ok, ProjectId = project.ProjectId, FilePath = GetFilePath(project.ProjectId) };
    }

    public async Task<CloudProjectStageTicket> StageSaveAsync(
        string projectId,
        string? tempPackagePath,
        string title,
        CloudProjectSummary? summary,
        IProgress<long>? progress,
        CancellationToken cancellationToken)
    {
        using var held = await CloudProjectFileLock.AcquireAsync(records.GetLockPath(projectId), LockTimeout, cancellationToken).ConfigureAwait(false);
        if (held is null)
            return new CloudProjectStageTicket();

        var record = records.Load(projectId);
        var staged = await CloudPackageStager.StageAsync(
            tempPackagePath ?? GetFilePath(projectId),
            title,
            summary,
            record.Baseline,
            record.PendingSave,
            new ProjectOutbox(records.GetOutboxDirectory(projectId)),
            progress,
            cancellationToken).ConfigureAwait(false);

        var save = new CloudProjectPendingSave
        {
            Id = Guid.NewGuid(),
            Sequence = (record.PendingSave?.Sequence ?? 0) + 1,
            BaseEtag = record.PendingSave?.BaseEtag ?? record.Baseline?.Etag,
            Manifest = staged.Manifest,
            StructureCanonicalHash = staged.StructureCanonicalHash,
            UnconfirmedBlobs = staged.UnconfirmedBlobs.ToList(),
            StagedAt = DateTimeOffset.UtcNow,
        };
        records.Save(projectId, record with { StagedSave = save });
        return new CloudProjectStageTicket { StageId = save.Id };
    }

    /// <summary>
    /// The staged save becomes the pending one once the file it was staged for is written; without a
    /// stage id the pending save is only pushed again.
    /// </summary>
    public async Task CommitSaveAsync(string projectId, Guid? stageId)
    {
        using (var held = await CloudProjectFileLock.AcquireAsync(records.GetLockPath(projectId), LockTimeout, disposal.Token).ConfigureAwait(false))
        {
            if (held is null)
                return;

            var record = records.Load(projectId);
            if (stageId is not null)
            {
                if (record.StagedSave?.Id != stageId)
                    return;

                records.Save(projectId, record with
                {
                    StagedSave = null,
                    PendingSave = record.StagedSave with { LocalFileStamp = FileStamp.TryRead(GetFilePath(projectId)) },
                });
            }
        }

        SchedulePush(projectId);
    }

    public Task ProjectClosedAsync(string projectId)
    {
        // A save that could not be sent while the project was open is tried again.
        if (records.Load(projectId).PendingSave is not null)
            SchedulePush(projectId);

        return Task.CompletedTask;
    }

    public async Task<CloudProjectOpenResult> OpenProjectAsync(string projectId, IProgress<int>? progress, CancellationToken cancellationToken)
    {
        var filePath = GetFilePath(projectId);
        var result = new CloudProjectOpenResult { FilePath = filePath, UserId = userId };
        using var held = await CloudProjectFileLock.AcquireAsync(records.GetLockPath(projectId), LockTimeout, cancellationToken).ConfigureAwait(false);
        if (held is null)
            return Outcome(result, CloudProjectOpenOutcome.AlreadyOpen);

        var record = records.Load(projectId);
        var hasLocalCopy = File.Exists(filePath);
        CloudProjectLookup lookup;
        try
        {
            lookup = await cloudManager.Value.GetProjectAsync(projectId, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception exception) when (!cancellationToken.IsCancellationRequested)
        {
            logger.Warning(exception, "Cloud project {ProjectId} could not be looked up", projectId);
            return Outcome(result, hasLocalCopy ? CloudProjectOpenOutcome.OfflineLocalCopy : CloudProjectOpenOutcome.Unreachable);
        }

        if (lookup is not CloudProjectLookup.Found found)
            return Outcome(result, hasLocalCopy ? CloudProjectOpenOutcome.UnavailableLocalCopy : CloudProjectOpenOutcome.Unavailable);

        if (!CloudProjectFormat.IsUnderstood(found.Manifest))
            return Outcome(result, CloudProjectOpenOutcome.NeedsNewerVersion);

        result.IsCloudVersionNewer = record.Baseline?.Etag != found.Etag;
        if (hasLocalCopy && record.PendingSave is not null)
            return Outcome(result, CloudProjectOpenOutcome.LocalAhead);

        // The local file is the cloud's version when the cloud has not moved since it was written
        // and nothing has changed it since.
        if (hasLocalCopy && !result.IsCloudVersionNewer && record.Baseline!.LocalFileStamp == FileStamp.TryRead(filePath))
            return Outcome(result, CloudProjectOpenOutcome.UpToDate);

        if (CloudProjectFiles.IsInUse(filePath))
            return Outcome(result, CloudProjectOpenOutcome.AlreadyOpen);

        CloudPackageRebuilder.Result rebuilt;
        try
        {
            rebuilt = await CloudPackageRebuilder.BuildAsync(
                // The local file lends its parts only while it is still the version the baseline describes.
                new CloudPackageRebuilder.Request(projectId, found.Manifest, filePath, hasLocalCopy && record.Baseline?.LocalFileStamp == FileStamp.TryRead(filePath) ? record.Baseline : null),
                new CloudPackageRebuilder.BlobSources(
                    new ProjectOutbox(records.GetOutboxDirectory(projectId)),
                    records.GetDownloadDirectory(projectId),
                    cloudManager.Value,
                    stallTimeout),
                progress,
                cancellationToken).ConfigureAwait(false);
        }
        catch (IOException exception) when (exception.HResult == unchecked((int)0x80070070))
        {
            return Outcome(result, CloudProjectOpenOutcome.NotEnoughDiskSpace);
        }
        catch (Exception exception) when (!cancellationToken.IsCancellationRequested)
        {
            logger.Warning(exception, "Cloud project {ProjectId} could not be rebuilt", projectId);
            return Outcome(result, hasLocalCopy ? CloudProjectOpenOutcome.UpdateFailed : CloudProjectOpenOutcome.Unreachable);
        }

        File.Move(rebuilt.TempFilePath, filePath, overwrite: true);
        records.Save(projectId, record with
        {
            Baseline = new CloudProjectBaseline
            {
                Etag = found.Etag,
                Manifest = found.Manifest,
                StructureCanonicalHash = rebuilt.StructureCanonicalHash,
                LocalFileStamp = FileStamp.TryRead(filePath),
            },
        });
        return Outcome(result, CloudProjectOpenOutcome.Rebuilt);
    }

    public Task AcknowledgePreservedCopyAsync(string projectId, string preservedCopyPath)
    {
        var record = records.Load(projectId);
        if (record.PreservedCopyPaths.Remove(preservedCopyPath))
            records.Save(projectId, record);

        return Task.CompletedTask;
    }

    public async Task<CloudProjectLocalCopyRelease> ReleaseLocalCopyAsync(string projectId, bool isOnlyCopyConfirmed, CancellationToken cancellationToken)
    {
        using var held = await CloudProjectFileLock.AcquireAsync(records.GetLockPath(projectId), TimeSpan.Zero, cancellationToken).ConfigureAwait(false);
        if (held is null)
            return CloudProjectLocalCopyRelease.Busy;

        var filePath = GetFilePath(projectId);
        var record = records.Load(projectId);
        if (!File.Exists(filePath))
            return CloudProjectLocalCopyRelease.NoLocalCopy;

        // Without a version the cloud confirmed, the local file is the only copy; it goes only when
        // the user said so.
        if (record.Baseline is null && !isOnlyCopyConfirmed)
            return CloudProjectLocalCopyRelease.NotInCloud;

        if ((record.PendingSave is not null || record.Baseline?.LocalFileStamp != FileStamp.TryRead(filePath)) && !isOnlyCopyConfirmed)
            return CloudProjectLocalCopyRelease.NotSynced;

        if (CloudProjectFiles.IsInUse(filePath))
            return CloudProjectLocalCopyRelease.InUse;

        File.Delete(filePath);
        records.Save(projectId, record with { Baseline = record.Baseline is null ? null : record.Baseline with { LocalFileStamp = null } });
        return CloudProjectLocalCopyRelease.Deleted;
    }

    public Task<IReadOnlyList<CloudProjectNotice>> GetPendingNoticesAsync()
    {
        lock (noticesLock)
            return Task.FromResult<IReadOnlyList<CloudProjectNotice>>(records.LoadNotices());
    }

    public Task<bool> AcknowledgeNoticeAsync(string projectId, Guid noticeId)
    {
        lock (noticesLock)
        {
            var notices = records.LoadNotices();
            var removed = notices.RemoveAll(notice => notice.Id == noticeId && notice.ProjectId == projectId) > 0;
            if (removed)
                records.SaveNotices(notices);

            return Task.FromResult(removed);
        }
    }

    public void Dispose()
    {
        sessionSubscription.Dispose();
        disposal.Cancel();
        try
        {
            joinableTaskFactory.Context.Factory.Run(() => pushes.JoinTillEmptyAsync());
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>The push runs in the background; a transient failure is tried again after a delay.</summary>
    private void SchedulePush(string projectId)
    {
        joinableTaskFactory.RunAsync(async () =>
        {
            await TaskScheduler.Default;
            try
            {
                while (await PushAsync(projectId, disposal.Token).ConfigureAwait(false) is { Status: CloudPushStatus.Deferred, IsTransient: true })
                    await backgroundDelayAsync(PushRetryDelay, disposal.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (disposal.IsCancellationRequested)
            {
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Cloud project {ProjectId} could not be pushed", projectId);
            }
        }).Task.Forget();
    }

    internal async Task<CloudPushOutcome> PushAsync(string projectId, CancellationToken cancellationToken)
    {
        using var held = await CloudProjectFileLock.AcquireAsync(records.GetLockPath(projectId), LockTimeout, cancellationToken).ConfigureAwait(false);
        if (held is null)
            return CloudPushOutcome.DeferredLocally();

        var record = records.Load(projectId);
        if (record.PendingSave is not { } pending)
            return CloudPushOutcome.NothingPending();

        var outbox = new ProjectOutbox(records.GetOutboxDirectory(projectId));
        CloudProjectPusher.PushResult result;
        try
        {
            result = await CloudProjectPusher.PushAsync(projectId, pending, cloudManager.Value, outbox, logger, null, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception exception) when (!cancellationToken.IsCancellationRequested && exception is not InvalidOperationException and not NotSupportedException)
        {
            logger.Warning(exception, "Cloud project {ProjectId} push deferred", projectId);
            RaiseNotice(projectId, pending, CloudProjectNoticeKind.SaveWaitingForConnection);
            return CloudPushOutcome.Deferred(true, exception is System.Net.Http.HttpRequestException);
        }

        if (result.IsCloudFormatNewer)
        {
            RaiseNotice(projectId, pending, CloudProjectNoticeKind.SaveNeedsNewerVersion);
            return CloudPushOutcome.NeedsNewerVersion(result);
        }

        if (result.ManifestPutResult is not ManifestPutResult.Succeeded succeeded)
        {
            RaiseNotice(projectId, pending, CloudProjectNoticeKind.SaveUploadFailed);
            return CloudPushOutcome.Rejected(result);
        }

        var isFirstSync = record.Baseline is null;
        var baseline = new CloudProjectBaseline
        {
            Etag = succeeded.NewEtag,
            Manifest = pending.Manifest,
            StructureCanonicalHash = pending.StructureCanonicalHash,
            LocalFileStamp = pending.LocalFileStamp,
        };
        records.Save(projectId, record with { Baseline = baseline, PendingSave = null });

        // The outbox keeps what a staged save still names; the rest the cloud now holds.
        var referenced = new HashSet<string>(record.StagedSave?.UnconfirmedBlobs ?? [], StringComparer.OrdinalIgnoreCase);
        outbox.CleanUp(referenced, CloudProjectBaseline.GetConfirmedHashes(baseline), OutboxMinimumAge);

        RaiseNotice(projectId, pending, result.OverwrittenEtag is not null
            ? CloudProjectNoticeKind.ReplacedNewerCloudVersion
            : isFirstSync ? CloudProjectNoticeKind.FirstSyncReady : CloudProjectNoticeKind.SaveUploaded);
        return CloudPushOutcome.Synced(result, isFirstSync);
    }

    private void RaiseNotice(string projectId, CloudProjectPendingSave pending, CloudProjectNoticeKind kind)
    {
        var notice = new CloudProjectNotice
        {
            Id = Guid.NewGuid(),
            Kind = kind,
            ProjectId = projectId,
            Title = pending.Manifest.Title,
            OwnerUserId = userId,
            PendingSaveId = pending.Id,
            IsKeptUntilAcknowledged = true,
            RaisedAt = DateTimeOffset.UtcNow,
        };
        lock (noticesLock)
        {
            var notices = records.LoadNotices();
            // One notice per project: the newest tells where its saves stand.
            notices.RemoveAll(existing => existing.ProjectId == projectId);
            notices.Add(notice);
            records.SaveNotices(notices);
        }

        NoticeRaised?.Invoke(this, new EventArgs<CloudProjectNotice>(notice));
    }

    private static CloudProjectOpenResult Outcome(CloudProjectOpenResult result, CloudProjectOpenOutcome outcome)
    {
        result.Outcome = outcome;
        return result;
    }

    private string GetFilePath(string projectId)
    {
        CloudProjectPaths.ValidateProjectId(projectId);
        return Path.Combine(managedFileDirectory, projectId + ManagedFileExtension);
    }
}
