/*
 * Tracks whether the Cloud Manager feature is available for the signed-in account and raises
 * Changed whenever that answer flips. The network environment observable feeds useStage, and the
 * session observable drives OnAccountChanged. That method either reuses the last decision for the
 * same user and environment or starts DecideAsync, which waits for a labs refresh and records the
 * account's own switch. Until a decision exists, IsOn falls back to the global feature check. All
 * mutable state is read and written under gate.
 */
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.SharedLabs;
using Zaldaren.ThreeSixty.Remoting.Model;
using Microsoft.VisualStudio.Threading;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.CloudManager;

/// <summary>
/// An account's own view of the "Cloud Manager" labs feature, asked once per sign-in.
/// A switch set before the sign-in is never carried across it.
/// </summary>
internal sealed class CloudProjectAvailability : ICloudProjectAvailability, IDisposable
{
    private static ISharedLabsFeatureFlag CloudManagerFlag =>
        (ISharedLabsFeatureFlag)((IFeature)Zaldaren.Configuration.Features.CloudManager).AssociatedFlag;
    /// <summary>
    /// Upper bound handed to the labs refresh wait in DecideAsync for a freshly signed-in account.
    /// </summary>
    private static readonly TimeSpan RefreshTimeout = TimeSpan.FromSeconds(30);

    public event EventHandler Changed;

    // IsAvailable decides entry points; IsPossible only rules them out
    public bool IsAvailable => IsPossible && IsOn();

    /// <summary>
    /// False when bundled with the ThreeSixty app or when the network environment isn't the stage
    /// one, whatever the labs switch says.
    /// </summary>
    public bool IsPossible
    {
        get
        {
            lock (gate)
            {
                return !desktopServiceConfiguration.IsBundledWithThreeSixtyApp
                    && useStage;
            }
        }
    }

    // The waiters only care that something happened, so the event is re-created with each
    // sign-in and dropping a reset that nobody picked up is fine.
    private AsyncManualResetEvent decided = new();
    /// <summary>
    /// Guards useStage, isOverriddenLocally, decision, lastDecision, decided and wasAvailable,
    /// which are touched from observable callbacks, flag events and the thread pool.
    /// </summary>
    private readonly object gate = new();
    /// <summary>
    /// Its token goes to every pending DecideAsync; Dispose cancels it.
    /// </summary>
    private readonly CancellationTokenSource disposal = new();
    private readonly IDesktopServiceConfiguration desktopServiceConfiguration;
    private readonly ISharedLabsRegistry sharedLabsRegistry;
    private readonly ISharedLabsService sharedLabsService;
    private readonly IFeatureFlagService featureFlagService;
    private readonly JoinableTaskFactory joinableTaskFactory;
    private readonly IDisposable subscriptions;
    private bool useStage;
    private bool isOverriddenLocally;
    /// <summary>
    /// decision belongs to the current sign-in and is null until decided. lastDecision survives
    /// sign-ins so that switching back to an account can reuse it.
    /// </summary>
    private AccountDecision decision;
    private AccountDecision lastDecision;
    /// <summary>
    /// Last value reported through ReportIfChanged; Changed fires only when IsAvailable differs
    /// from it.
    /// </summary>
    private bool wasAvailable;

    public CloudProjectAvailability(
        IDesktopServiceConfiguration desktopServiceConfiguration,
        IObservable<INetworkEnvironment> networkEnvironmentObservable,
        IObservable<ISession> sessionObservable,
        ISharedLabsRegistry sharedLabsRegistry,
        ISharedLabsService sharedLabsService,
        IFeatureFlagService featureFlagService,
        JoinableTaskFactory joinableTaskFactory)
    {
        this.desktopServiceConfiguration = desktopServiceConfiguration;
        this.sharedLabsRegistry = sharedLabsRegistry;
        this.sharedLabsService = sharedLabsService;
        this.featureFlagService = featureFlagService;
        this.joinableTaskFactory = joinableTaskFactory;

        var isStageObservable = networkEnvironmentObservable
            .Select(environment => environment.UseStage)
            .DistinctUntilChanged();

        var networkSubscription = new CompositeDisposable
        {
            // Latest value, so the panel holds right from launch instead of
            // folding away for a moment before the switch toggles it.
            // This must happen first.
            isStageObservable.Subscribe(value =>
            {
                lock (gate) { useStage = value; }
            }),
            isStageObservable.Skip(1).Subscribe(_ => ReportIfChanged()),
        };

        ReadIsOverriddenLocally();
        // Taken as the baseline only after the override has been read, so ReportIfChanged fires
        // only on real flips.
        wasAvailable = IsAvailable;

        featureFlagService.FlagsChanged += OnFlagsChanged;

        // Subscribed last, so OnAccountChanged finds the baseline and override already set.
        subscriptions = new CompositeDisposable
        {
            networkSubscription,
            sessionObservable
                .Select(session => session?.UserId)
                .DistinctUntilChanged()
                .Subscribe(OnAccountChanged),
        };
    }

    public void Dispose()
    {
        subscriptions.Dispose();
        featureFlagService.FlagsChanged -= OnFlagsChanged;
        disposal.Cancel();
        disposal.Dispose();
    }

    /// <summary>
    /// A new sign-in sets the previous event, releasing waiters on it. The loop then notices the
    /// event is stale and waits on the current one, so the result always reflects the latest
    /// account.
    /// </summary>
    public async Task<bool> WaitForDecisionAsync(CancellationToken cancellationToken)
    {
        AsyncManualResetEvent accountDecided;

        do
        {
            lock (gate) { accountDecided = decided; }
            await accountDecided.WaitAsync(cancellationToken).ConfigureAwait(false);
        }
        while (!IsCurrentSignIn(accountDecided));

        return IsAvailable;
    }

    private bool IsOn()
    {
        AccountDecision decided;
        bool overriddenLocally;

        lock (gate)
        {
            decided = this.decision;
            overriddenLocally = isOverriddenLocally;
        }

        // A switch set before the sign-in isn't carried across it - nothing has
        // asked this account yet.
        return decided is null
            || overriddenLocally
            || !sharedLabsRegistry.CurrentState.BelongsTo(decided.UserId, decided.IsStage)
            ? Features.CloudManager.IsAvailable()
            : decided.IsOn
                && !featureFlagService.IsLaunchDarklyDisabled(CloudManagerFlag);
    }

    private void OnAccountChanged(string userId)
    {
        var accountDecided = new AsyncManualResetEvent();
        AsyncManualResetEvent previous;
        AccountDecision recorded;

        lock (gate)
        {
            previous = decided;
            decided = accountDecided;

            // Switching back to an account already decided on the same environment
            // reuses that decision, skips the refresh and releases whoever is waiting.
            var lastDecision = this.lastDecision;
            // If A is decided on stage, then B signs in, and then A returns while still on stage,
            // A's decision is reused. If the environment has changed, it is null and a refresh
            // runs.
            recorded = lastDecision is not null
                && lastDecision.UserId == userId
                && lastDecision.IsStage == useStage
                    ? lastDecision
                    : null;

            decision = recorded;
        }

        // Set outside the lock; it wakes waiters from the old sign-in so they move on to the new
        // event.
        previous.Set();
        ReportIfChanged();

        // Signed out, or reused: nothing to ask, so waiters are released at once.
        if (string.IsNullOrEmpty(userId) || recorded is not null)
        {
            accountDecided.Set();
            return;
        }

        var cancellationToken = this.disposal.Token;
        joinableTaskFactory.RunAsync(() => DecideAsync(userId, accountDecided, cancellationToken)).Forget();
    }

    private async Task DecideAsync(
        string userId,
        AsyncManualResetEvent accountDecided,
        CancellationToken cancellationToken)
    {
        await TaskScheduler.Default;
        try
        {
            await sharedLabsService.WaitForRefreshAsync(userId, RefreshTimeout, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // The event stays unset here; a later sign-in releases its waiters through
            // previous.Set.
            return;
        }

        bool currentIsStage;
        lock (gate) { currentIsStage = this.useStage; }
        var labsState = sharedLabsRegistry.CurrentState;
        // On only if the refreshed labs state belongs to this user on this environment and has the
        // key enabled.
        var automaticDecision = new AccountDecision(userId, currentIsStage,
            labsState.BelongsTo(userId, currentIsStage) && labsState.IsEnabled(CloudManagerFlag.LabsKey));

        lock (gate)
        {
            // A newer sign-in replaced the event during the refresh, so this result is stale and
            // is dropped.
            if (this.decided != accountDecided) return;
            this.decision = automaticDecision;
            this.lastDecision = automaticDecision;
        }

        ReportIfChanged();
        accountDecided.Set();
    }

    private void OnFlagsChanged(object sender, EventArgs e)
    {
        // IsOn reads this on every query, so a local override takes effect right away
        ReadIsOverriddenLocally();
        ReportIfChanged();
    }

    private void ReadIsOverriddenLocally()
    {
        // A local override means the flag's value comes from the feature flags registry; IsOn then
        // ignores the account decision.
        var overriddenLocally = featureFlagService.GetSource(CloudManagerFlag) == FeatureFlagSource.FeatureFlagsRegistry;

        lock (gate) { isOverriddenLocally = overriddenLocally; }
    }

    private bool IsCurrentSignIn(AsyncManualResetEvent accountDecided)
    {
        lock (gate) { return decided == accountDecided; }
    }

    private void ReportIfChanged()
    {
        bool current;

        // Compare and update happen under one lock, so concurrent callers raise Changed once per
        // flip. Changed itself runs outside the lock, on the caller's thread.
        lock (gate)
        {
            current = IsAvailable;
            if (current == wasAvailable) return;
            wasAvailable = current;
        }

        Changed?.Invoke(this, EventArgs.Empty);

        // Commands re-query their feature state on the main thread.
        joinableTaskFactory.RunAsync(async () =>
        {
            await joinableTaskFactory.SwitchToMainThreadAsync();
            Zaldaren.Design.Commands.Command.NotifyFeatureStateChanged();
        }).Forget();
    }

    /// <summary>
    /// Record equality is not relied on; decisions are compared field by field in OnAccountChanged.
    /// </summary>
    private sealed record AccountDecision(string UserId, bool IsStage, bool IsOn);
}
