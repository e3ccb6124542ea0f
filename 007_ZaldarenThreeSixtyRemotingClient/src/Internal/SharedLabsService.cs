/*
 * Keeps the shared Labs features for one signed-in user and environment in step between a remote
 * client and a locally saved registry. Session and network-environment streams are combined into
 * an owner. Each new owner, or each refresh request, starts a refresh, and Switch cancels the one
 * before it. A refresh first resets a saved state that belongs to another owner, then fetches
 * remote features and saves them only if no local toggle or other save happened in the meantime.
 * User toggles pass an update gate, are sent remotely and, on success, are saved under the save
 * gate that every registry write here shares; callers can wait for a finished refresh through a
 * status subject.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.SharedLabs;
using Microsoft.VisualStudio.Threading;
using Serilog;

namespace Zaldaren.ThreeSixty.Remoting.Client.Internal
{
    public sealed class SharedLabsService : ISharedLabsService
    {
        /// <summary>
        /// Counts local toggles saved by SaveChangeAsync; RefreshAsync compares it before and after
        /// fetching so that a fetched list cannot overwrite a newer toggle.
        /// </summary>
        private int savedChangeCount;
        /// <summary>
        /// Written only by OnOwnerChangedAsync and read with Volatile on other threads to check
        /// whether a request still matches the current sign-in.
        /// </summary>
        private SharedLabsOwner signedInOwner = SharedLabsOwner.SignedOut;
        private readonly ISharedLabsClient sharedLabsClient;
        private readonly ISharedLabsRegistry sharedLabsRegistry;
        private readonly IErrorReporter errorReporter;
        private readonly ILogger logger;
        private readonly IDisposable sessionSubscription;
        /// <summary>
        /// Serializes every registry read-modify-write in this instance, for both toggles and
        /// refreshes.
        /// </summary>
        private readonly SemaphoreSlim saveGate = new(1, 1);
        /// <summary>
        /// Lets one SetEnabledAsync run at a time, so sends and saves of different toggles never
        /// interleave.
        /// </summary>
        private readonly SemaphoreSlim updateGate = new(1, 1);
        /// <summary>
        /// Each value pushed here re-runs the pipeline with the latest owner, which forces a fresh
        /// refresh.
        /// </summary>
        private readonly Subject<Unit> refreshRequests = new();
        /// <summary>
        /// As a BehaviorSubject it hands its latest status to each new subscriber at once, so
        /// WaitForRefreshAsync also sees a refresh that finished before it was called.
        /// </summary>
        private readonly BehaviorSubject<RefreshStatus> refreshStatus = new(new RefreshStatus(SharedLabsOwner.SignedOut, true));

        public SharedLabsService(IObservable<ISession> sessionObservable,
            IObservable<INetworkEnvironment> networkEnvironmentObservable,
            ISharedLabsClient sharedLabsClient,
            ISharedLabsRegistry sharedLabsRegistry,
            IErrorReporter errorReporter,
            ILogger logger)
        {
            this.sharedLabsClient = sharedLabsClient;
            this.sharedLabsRegistry = sharedLabsRegistry;
            this.errorReporter = errorReporter;
            this.logger = logger;

            // StartWith makes the first owner refresh without any request, and a signed-out
            // session gives a null user id. Switch disposes the previous FromAsync and cancels its
            // token, so only the newest owner's refresh continues. An error that reaches the
            // subscriber ends all later refreshes and is only logged.
            sessionSubscription = sessionObservable
                .CombineLatest(networkEnvironmentObservable,
                    static (session, networkEnvironment) => new SharedLabsOwner(
                        session.SignInResult.IsSignedIn ? session.UserId : null,
                        networkEnvironment.UseStage))
                .CombineLatest(refreshRequests.StartWith(Unit.Default),
                    static (owner, _) => owner)
                .Select(owner => Observable.FromAsync(cancellationToken => OnOwnerChangedAsync(owner, cancellationToken)))
                .Switch()
                .Subscribe(_ => { }, ex => logger.Error(ex, "Shared Labs refreshes stopped"));
        }

        public void Dispose()
        {
            // The subscription is disposed first, so the pipeline stops before the subjects and
            // gates it uses are disposed.
            sessionSubscription.Dispose();
            refreshRequests.Dispose();
            refreshStatus.Dispose();
            saveGate.Dispose();
            updateGate.Dispose();
        }

        public async Task<SharedLabsUpdateResult> SetEnabledAsync(string userId, bool isStage, string labsKey,
            bool isEnabled, CancellationToken cancellationToken = default)
        {
            // Moves to the thread pool before waiting on the gate, through the awaitable scheduler
            // from Microsoft.VisualStudio.Threading.
            await TaskScheduler.Default;
            await updateGate.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                return await SendAndSaveChangeAsync(new SharedLabsOwner(userId, isStage), labsKey, isEnabled,
                    cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                updateGate.Release();
            }
        }

        /// <summary>
        /// With a 5 second timeout and no finished status for the user, CancelAfter fires and the
        /// exception filter turns that into false. A cancellation of the caller's own token still
        /// throws.
        /// </summary>
        public async Task<bool> WaitForRefreshAsync(string userId, TimeSpan timeout,
            CancellationToken cancellationToken = default)
        {
            using CancellationTokenSource timeoutSource =
                CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            timeoutSource.CancelAfter(timeout);

            try
            {
                await refreshStatus.FirstAsync(status =>
                        status.IsFinished && string.Equals(status.Owner.UserId, userId, StringComparison.Ordinal))
                    .ToTask(timeoutSource.Token).ConfigureAwait(false);
                return true;
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                return false;
            }
        }

        private async Task<SharedLabsUpdateResult> SendAndSaveChangeAsync(SharedLabsOwner owner, string labsKey,
            bool isEnabled, CancellationToken cancellationToken)
        {
            // The record equality compares both the user id and the environment, so a toggle for
            // another account or for the other environment returns AccountChanged without
            // contacting the server.
            SharedLabsOwner currentOwner = Volatile.Read(ref signedInOwner);
            if (!currentOwner.IsSignedIn)
                return SharedLabsUpdateResult.NotAllowed;

            if (currentOwner != owner)
                return SharedLabsUpdateResult.AccountChanged;

            SharedLabsUpdateResult result;
            try
            {
                result = await sharedLabsClient.SetSharedLabsFeatureEnabledAsync(labsKey, isEnabled, cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                logger.Warning(ex, "Could not send the Labs change for {LabsKey}", labsKey);
                return SharedLabsUpdateResult.NotAllowed;
            }

            // Any other result is returned unchanged, with neither a save nor a refresh.
            switch (result)
            {
                case SharedLabsUpdateResult.Updated:
                    await SaveChangeAsync(owner, labsKey, isEnabled).ConfigureAwait(false);
                    break;
                // The server refused the change, so the local list may be stale and a refresh is
                // requested.
                case SharedLabsUpdateResult.NotAllowed or SharedLabsUpdateResult.NotOffered:
                    refreshRequests.OnNext(Unit.Default);
                    break;
            }

            return result;
        }

        private async Task SaveChangeAsync(SharedLabsOwner owner, string labsKey, bool isEnabled)
        {
            // No cancellation token is passed, so after the remote change succeeds a caller's
            // cancellation cannot abandon the local save.
            await saveGate.WaitAsync().ConfigureAwait(false);

            try
            {
                // If the owner changed while the request was in flight, the change is not saved
                // locally.
                if (!IsStillSignedIn(owner))
                    return;

                // A false result is only logged; the remote change stays and the server's result
                // is still returned.
                if (!sharedLabsRegistry.Update(savedState =>
                    {
                        // If the saved state belongs to another owner, the registry's current
                        // state is tried instead; if neither belongs to this owner, the delegate
                        // returns null rather than a new state.
                        SharedLabsState currentState = savedState.BelongsTo(owner.UserId, owner.IsStage)
                            ? savedState
                            : sharedLabsRegistry.CurrentState;
                        if (!currentState.BelongsTo(owner.UserId, owner.IsStage))
                            return null;

                        // Raised before the new state is returned, so a refresh that started
                        // earlier sees a different count and discards its fetched list.
                        ++savedChangeCount;
                        return currentState.WithEnabled(labsKey, isEnabled);
                    }))
                {
                    logger.Warning("Could not save the Labs change for {LabsKey} on this computer", labsKey);
                }
            }
            finally
            {
                saveGate.Release();
            }
        }

        private async Task OnOwnerChangedAsync(SharedLabsOwner owner, CancellationToken cancellationToken)
        {
            // Published before the refresh starts, so toggles still in flight for the previous
            // owner are refused or left unsaved.
            Volatile.Write(ref signedInOwner, owner);
            // A signed-out owner is reported as finished at once, since there is nothing to fetch.
            ReportRefresh(new RefreshStatus(owner, !owner.IsSignedIn), cancellationToken);
            if (!owner.IsSignedIn)
                return;

            try
            {
                await RefreshAsync(owner, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is not OperationCanceledException || !cancellationToken.IsCancellationRequested)
            {
                logger.Error(ex, "Could not refresh shared Labs features");
                errorReporter.SendSilentlyAsync(ex).Forget();
            }

            // Also reported after a caught failure, so that waiters are released.
            ReportRefresh(new RefreshStatus(owner, true), cancellationToken);
        }

        private void ReportRefresh(RefreshStatus status, CancellationToken cancellationToken)
        {
            // Because the token check and OnNext happen together under the lock, a superseded
            // refresh whose token is already cancelled cannot push a status after the newer one.
            lock (refreshStatus)
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                refreshStatus.OnNext(status);
            }
        }

        /// <summary>
        /// The change count and revision are captured before the fetch, and the fetched list is
        /// written only if both are still the same afterwards.
        /// </summary>
        private async Task RefreshAsync(SharedLabsOwner owner, CancellationToken cancellationToken)
        {
            (int changeCountAtStart, Guid revisionAtStart) =
                await ForgetOtherOwnersAsync(owner, cancellationToken).ConfigureAwait(false);

            SharedLabsFetchResult result;
            try
            {
                result = await sharedLabsClient.GetSharedLabsAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                logger.Warning(ex, "Could not refresh shared Labs features");
                return;
            }

            // When nothing was fetched, the local state is kept as it is.
            if (!result.WasFetched)
                return;

            await saveGate.WaitAsync(cancellationToken).ConfigureAwait(false);

            try
            {
                // With a change count of 3 at the start and 4 now, a toggle was saved during the
                // fetch and the fetched list may lack it, so the write is skipped. It is also
                // skipped when the owner changed or the features already match.
                if (!IsStillSignedIn(owner) || savedChangeCount != changeCountAtStart ||
                    sharedLabsRegistry.CurrentState.HasSameFeatures(result.Entries, result.EnabledKeys))
                {
                    return;
                }

                sharedLabsRegistry.Update(savedState =>
                {
                    // A different revision means another process saved while the fetch was
                    // running.
                    if (savedState.Revision != revisionAtStart)
                    {
                        logger.Information("Dropping a shared Labs refresh: another Storyline saved while it was running");
                        return null;
                    }

                    // Replaces this owner's whole state with the fetched entries and enabled keys.
                    return SharedLabsState.CreateEmpty(owner.UserId, owner.IsStage) with
                    {
                        Entries = result.Entries,
                        EnabledKeys = result.EnabledKeys
                    };
                });
            }
            finally
            {
                saveGate.Release();
            }
        }

        private async Task<(int ChangeCount, Guid Revision)> ForgetOtherOwnersAsync(SharedLabsOwner owner,
            CancellationToken cancellationToken)
        {
            await saveGate.WaitAsync(cancellationToken).ConfigureAwait(false);

            try
            {
                // An update is attempted only when the current state belongs to someone else. If
                // that update fails, the TimeoutException is caught by OnOwnerChangedAsync.
                if (!sharedLabsRegistry.CurrentState.BelongsTo(owner.UserId, owner.IsStage) &&
                    !sharedLabsRegistry.Update(savedState => savedState.BelongsTo(owner.UserId, owner.IsStage)
                        ? savedState
                        : SharedLabsState.CreateEmpty(owner.UserId, owner.IsStage)))
                {
                    throw new TimeoutException("Another Storyline held the shared Labs state too long.");
                }

                // The revision is read from the saved state, which is the value the later Update
                // delegate compares against.
                return (savedChangeCount, sharedLabsRegistry.ReadSaved().Revision);
            }
            finally
            {
                saveGate.Release();
            }
        }

        private bool IsStillSignedIn(SharedLabsOwner owner)
        {
            return owner == Volatile.Read(ref signedInOwner);
        }

        /// <summary>
        /// Equality covers both the user id and the stage flag. A null or empty user id counts as
        /// signed out.
        /// </summary>
        private sealed record SharedLabsOwner(string UserId, bool IsStage)
        {
            public static SharedLabsOwner SignedOut { get; } = new(null, false);

            public bool IsSignedIn => !string.IsNullOrEmpty(UserId);
        }

        /// <summary>
        /// IsFinished is false while a fetch for Owner is still running.
        /// </summary>
        private sealed record RefreshStatus(SharedLabsOwner Owner, bool IsFinished);
    }
}
