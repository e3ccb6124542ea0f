using System.IO;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.CloudManager;
using Zaldaren.ThreeSixty.Model.CloudProjects;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.CloudProjects;

// It owns a CloudProjectSyncService per account, each with its own on-disk records, and routes
// every cloud-project call to the account that the call names: a file's calls to its file's
// account's, an open or a create to the signed-in account's. The account services are found or
// made lazily, so one that is never used is never made.
public sealed class CloudProjectSyncRouter : ICloudProjectSync, IDisposable
{
/// <summary>
/// Each value is wrapped in a Lazy because GetOrAdd can run its factory more than once when two
/// threads race on a new key. Only the Lazy that gets stored is ever evaluated, so each key gets at
/// most one service. Keys are compared ordinally, so keys that differ only in case belong to
/// different accounts.
/// </summary>
private readonly ConcurrentDictionary<string, Lazy<CloudProjectSyncService>> accountsByKey =
new(StringComparer.Ordinal);
private readonly Lazy<ICloudManager> cloudManager;
private readonly JoinableTaskFactory joinableTaskFactory;
private readonly ILogger logger;
private readonly IObservable<ISession> sessionObservable;
private readonly string rootDirectory;
private readonly Func<TimeSpan, CancellationToken, Task> backgroundDelayAsync;
private readonly TimeSpan? pushStallTimeout;
private readonly IDisposable sessionSubscription;
/// <summary>
/// This field is written by the session observable and read on whatever thread raises a notice or
/// makes a call. Volatile makes those readers see the latest session.
/// </summary>
private volatile ISession? currentSession;

// Public, and with the root and the delay optional (the default root, Task.Delay), so that the
// container can build it.
public CloudProjectSyncRouter(
Lazy<ICloudManager> cloudManager,
JoinableTaskFactory joinableTaskFactory,
ILogger logger,
IObservable<ISession> sessionObservable,
string? rootDirectory = null,
Func<TimeSpan, CancellationToken, Task>? backgroundDelayAsync = null,
TimeSpan? pushStallTimeout = null)
{
this.cloudManager = cloudManager;
this.joinableTaskFactory = joinableTaskFactory;
this.logger = logger.ForContext<CloudProjectSyncRouter>();
this.sessionObservable = sessionObservable;
this.rootDirectory = rootDirectory;
this.backgroundDelayAsync = backgroundDelayAsync ?? ((delay, token) => Task.Delay(delay, token));
this.pushStallTimeout = pushStallTimeout;
// A source that emits on subscribe runs OnSessionChanged before the constructor returns. Every
// field it uses must already be assigned above this line.
sessionSubscription = sessionObservable.Subscribe(OnSessionChanged);
}

// Raised for the projects of the account that's signed in.
public event EventHandler<EventArgs<CloudProjectNotice>>? NoticeRaised;

public void Dispose()
{
sessionSubscription.Dispose();

foreach (var account in accountsByKey.Values)
{
// Only services that were actually made are disposed, so Dispose never creates one just to throw
// it away.
if (account.IsValueCreated)
account.Value.Dispose();
}
}

public Task<CloudProjectCreateResult> CreateProjectAsync(string title, CancellationToken cancellationToken)
{
// With no signed-in account, the call is reported as blocked and no service is made.
if (GetSignedInAccount() is not { } account)
return Task.FromResult(new CloudProjectCreateResult { Status = CloudProjectSaveStatus.NotSignedIn });

return account.CreateProjectAsync(title, cancellationToken);
}

public Task<CloudProjectStageTicket> StageSaveAsync(
string filePath,
string? tempPackagePath,
string title,
CloudProjectSummary? summary,
IProgress<long>? progress,
CancellationToken cancellationToken)
{
// A file that isn't one of this app's cloud project files is refused without touching a record.
if (!TryGetFileAccount(filePath, out var account, out var projectId))
return Task.FromResult(new CloudProjectStageTicket());

return account.StageSaveAsync(projectId, tempPackagePath, title, summary, progress, cancellationToken);
}

public Task CommitSaveAsync(string filePath, Guid? stageId)
{
if (!TryGetFileAccount(filePath, out var account, out var projectId))
return Task.CompletedTask;

return account.CommitSaveAsync(projectId, stageId);
}

public Task ProjectClosedAsync(string filePath)
{
if (!TryGetFileAccount(filePath, out var account, out var projectId))
return Task.CompletedTask;

return account.ProjectClosedAsync(projectId);
}

public Task<CloudProjectOpenResult> OpenProjectAsync(
string projectId,
IProgress<int>? progress,
CancellationToken cancellationToken)
{
// With no signed-in account, the open is reported as NotSignedIn.
if (GetSignedInAccount() is not { } account)
return Task.FromResult(new CloudProjectOpenResult { Outcome = CloudProjectOpenOutcome.NotSignedIn });

return account.OpenProjectAsync(projectId, progress, cancellationToken);
}

public Task AcknowledgePreservedCopyAsync(string filePath, string preservedCopyPath)
{
if (!TryGetFileAccount(filePath, out var account, out var projectId))
return Task.CompletedTask;

return account.AcknowledgePreservedCopyAsync(projectId, preservedCopyPath);
}

public Task<CloudProjectLocalCopyRelease> ReleaseLocalCopyAsync(string filePath, bool isOnlyCopyConfirmed, CancellationToken cancellationToken)
{
// A file that isn't a cloud project's has no cloud copy to fall back on.
if (!TryGetFileAccount(filePath, out var account, out var projectId))
return Task.FromResult(CloudProjectLocalCopyRelease.NotInCloud);

return account.ReleaseLocalCopyAsync(projectId, isOnlyCopyConfirmed, cancellationToken);
}

public Task<IReadOnlyList<CloudProjectNotice>> GetPendingNoticesAsync()
{
// With no signed-in account, the result is an empty list rather than an error.
if (GetSignedInAccount() is not { } account)
return Task.FromResult<IReadOnlyList<CloudProjectNotice>>([]);

return account.GetPendingNoticesAsync();
}

public Task<bool> AcknowledgeNoticeAsync(string projectId, Guid noticeId)
{
// The list is of the signed-in account's projects, so that's the account an acknowledgement
// is of.
if (GetSignedInAccount() is not { } account)
return Task.FromResult(false);

return account.AcknowledgeNoticeAsync(projectId, noticeId);
}

// The service for an account, made only when it's first asked for. Its notices are filtered to
// the signed-in account when raised (see CreateAccount).
internal CloudProjectSyncService GetAccount(string accountKey)
{
return accountsByKey.GetOrAdd(
accountKey,
key => new Lazy<CloudProjectSyncService>(() => CreateAccount(key))).Value;
}

private CloudProjectSyncService CreateAccount(string accountKey)
{
var account = new CloudProjectSyncService(
cloudManager,
joinableTaskFactory,
logger,
sessionObservable,
accountKey,
new CloudProjectRecordStore(
logger,
CloudProjectPaths.GetRecordsDirectory(accountKey, rootDirectory)),
CloudProjectPaths.GetManagedFileDirectory(accountKey, rootDirectory),
backgroundDelayAsync,
pushStallTimeout);

// A notice is only a notice to its own project's account, so one that isn't the signed-in
// account's isn't raised.
account.NoticeRaised += (_, e) =>
{
// The owner is checked when the notice is raised, not when the service is made. A notice that
// arrives after a sign-out or an account switch is therefore dropped.
if (e.Value.OwnerUserId == currentSession?.UserId)
NoticeRaised?.Invoke(this, e);
};

return account;
}

private CloudProjectSyncService? GetSignedInAccount()
{
// A null or empty user id counts as not signed in.
return currentSession?.UserId is { Length: > 0 } userId
? GetAccount(CloudProjectPaths.GetAccountKey(userId))
: null;
}

// The account that owns a file and the file's project, parsed out of the path. False if the path
// isn't one of this app's cloud project files, with a warning.
private bool TryGetFileAccount(string filePath, out CloudProjectSyncService account, out string projectId)
{
if (!CloudProjectPaths.TryParseManagedFilePath(filePath, out var accountKey, out projectId, rootDirectory))
{
logger.Warning("A cloud project call named a file that isn't a cloud project's: {FilePath}", filePath);
// The account is set only to satisfy the out parameter. Callers must use it only when this method
// returns true.
account = null!;
return false;
}

account = GetAccount(accountKey);
return true;
}

private void OnSessionChanged(ISession session)
{
// The session is stored before the account is made, so the notice filter already compares against
// the new user by the time that account can raise a notice.
currentSession = session;

// The service of the account that's just signed in is made right away.
if (session?.UserId is { Length: > 0 } userId)
GetAccount(CloudProjectPaths.GetAccountKey(userId));
}
}
