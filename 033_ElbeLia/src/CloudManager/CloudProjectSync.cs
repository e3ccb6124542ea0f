using Zaldaren;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;

using Microsoft.VisualStudio.Threading;

using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.CloudManager;

/// <summary>
/// Storyline's side of the desktop service's cloud project sync: the account signed in to
/// Zaldaren 360, the waits for its first session and for its cloud project decision, and the
/// calls into the service (<see cref="ICloudProjectSync"/>).
/// </summary>
internal sealed class CloudProjectSync : IDisposable
{
    private readonly ICloudProjectSync service;
    private readonly ICloudProjectAvailability cloudProjectAvailability;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly ILogger logger;
    private readonly TaskCompletionSource<bool> firstSession = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly IDisposable subscription;
    private volatile string currentUserId;

    /// <summary>
    /// Raised when another account (or none) is signed in.
    /// </summary>
    public event EventHandler AccountChanged;

    public CloudProjectSync(
        ICloudProjectSync service,
        IObservable<ISession> sessionObservable,
        ICloudProjectAvailability cloudProjectAvailability,
        JoinableTaskFactory joinableTaskFactory,
        ILogger logger)
    {
        this.service = service;
        this.cloudProjectAvailability = cloudProjectAvailability;
        this.joinableTaskFactory = joinableTaskFactory;
        this.logger = logger.ForContext<CloudProjectSync>();
        subscription = sessionObservable.Subscribe(OnSession);
    }

    /// <summary>
    /// The signed-in account's user id, or null while no one is signed in.
    /// </summary>
    public string CurrentUserId => currentUserId;

    public bool IsSignedInAs(string userId) =>
        !string.IsNullOrEmpty(userId) && string.Equals(currentUserId, userId, StringComparison.Ordinal);

    /// <summary>
    /// Completes once a first account is signed in, or when the timeout has passed.
    /// </summary>
    public async Task WaitForFirstSessionAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        await Task.WhenAny(firstSession.Task, Task.Delay(timeout, cancellationToken)).ConfigureAwait(false);
        cancellationToken.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// Whether the signed-in account can use cloud projects, once that is decided; what is known
    /// when the timeout has passed otherwise.
    /// </summary>
    public async Task<bool> WaitForCloudProjectsAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        await WaitForFirstSessionAsync(timeout, cancellationToken).ConfigureAwait(false);
        if (string.IsNullOrEmpty(currentUserId) || !cloudProjectAvailability.IsPossible)
        {
            return false;
        }

        using var waitLimit = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        waitLimit.CancelAfter(timeout);
        try
        {
            return await cloudProjectAvailability.WaitForDecisionAsync(waitLimit.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
        {
            return cloudProjectAvailability.IsAvailable;
        }
    }

    public Task<T> CallServiceAsync<T>(Func<ICloudProjectSync, CancellationToken, Task<T>> call, CancellationToken cancellationToken) =>
        call(service, cancellationToken);

    /// <summary>
    /// Creates the signed-in account's cloud project; a service that can't be reached makes the
    /// outcome <see cref="CloudProjectCreateOutcome.Offline"/>.
    /// </summary>
    public async Task<CloudProjectCreateOutcome> CreateProjectAsync(string title, CancellationToken cancellationToken)
    {
        var userId = currentUserId;
        if (string.IsNullOrEmpty(userId))
        {
            return CloudProjectCreateOutcome.NotSignedIn;
        }

        CloudProjectCreateResult result;
        try
        {
            result = await service.CreateProjectAsync(title, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            logger.Warning(ex, "Creating a cloud project failed: the service couldn't be reached");
            return CloudProjectCreateOutcome.Offline;
        }

        if (result.Status == CloudProjectSaveStatus.AccountChanged || (result.Status == CloudProjectSaveStatus.Ok && !IsSignedInAs(userId)))
        {
            return CloudProjectCreateOutcome.AccountChanged;
        }

        return result.Status switch
        {
            CloudProjectSaveStatus.Ok => CloudProjectCreateOutcome.Created(result.ProjectId, result.FilePath),
            CloudProjectSaveStatus.NotSignedIn => CloudProjectCreateOutcome.NotSignedIn,
            _ => CloudProjectCreateOutcome.Failed,
        };
    }

    /// <summary>
    /// Stages each temporary package that a save writes for the project's cloud file; a stage
    /// that fails leaves the save unstaged (its stage id null).
    /// </summary>
    public CloudProjectStaging BeginStaging(string filePath, string projectId, string title, CloudProjectSummary summary) =>
        new(filePath, tempPackagePath =>
        {
            try
            {
                return joinableTaskFactory.Run(() => service.StageSaveAsync(filePath, tempPackagePath, title, summary, null, CancellationToken.None))?.StageId;
            }
            catch (Exception ex)
            {
                logger.Warning(ex, "Cloud project {ProjectId}: staging the save failed", projectId);
                return null;
            }
        });

    public void CommitSave(string filePath, Guid? stageId) =>
        joinableTaskFactory.Run(() => service.CommitSaveAsync(filePath, stageId));

    /// <summary>
    /// The document no longer uses the file (it was saved under another name): the service takes
    /// its project as closed.
    /// </summary>
    public void NotifyFileReleased(string filePath) =>
        joinableTaskFactory.Run(() => service.ProjectClosedAsync(filePath));

    public void AcknowledgePreservedCopy(string filePath, string preservedCopyPath) =>
        joinableTaskFactory.Run(() => service.AcknowledgePreservedCopyAsync(filePath, preservedCopyPath));

    public void Dispose() => subscription.Dispose();

    private void OnSession(ISession session)
    {
        var userId = string.IsNullOrEmpty(session?.UserId) ? null : session.UserId;
        if (userId != null)
        {
            firstSession.TrySetResult(true);
        }

        if (string.Equals(Interlocked.Exchange(ref currentUserId, userId), userId, StringComparison.Ordinal))
        {
            return;
        }

        AccountChanged?.Invoke(this, EventArgs.Empty);
    }
}
