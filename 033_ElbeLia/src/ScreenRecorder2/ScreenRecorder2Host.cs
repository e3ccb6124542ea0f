using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ScreenRecorder.Model;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.ScreenRecorder2;

/// <summary>
///     The Screen Recorder 2.0 host service for the current Storyline instance.
/// </summary>
/// <remarks>
///     The remoting proxy is apartment-agnostic, so the recording process's call (normally delivered on CEF's UI
///     thread) executes <see cref="RecordingCompletedAsync" /> inline — no thread bounce.
/// </remarks>
sealed class ScreenRecorder2Host : IScreenRecorder2Host, IDisposable {

    readonly Lock gate = new();
    readonly IIdentification identification;
    readonly ISubscriptionFeatureService subscriptionFeatureService;
    readonly IDisposable metricsUriSubscription;

    volatile Uri? metricsUri;
    bool hasClientTerminalOutcome;

    public ScreenRecorder2Host(IIdentification identification, ISubscriptionFeatureService subscriptionFeatureService, IObservable<IMetricsUri> metricsUriObservable) {
        this.identification = identification;
        this.subscriptionFeatureService = subscriptionFeatureService;

        // The observable may emit on another thread, and GetHostContextAsync reads this field
        // without the lock; volatile ensures the latest value is read. MetricsUri stays null until
        // the first emission.
        metricsUriSubscription = metricsUriObservable.Subscribe(metrics => metricsUri = metrics.Metrics);
    }

    /// <summary>
    ///     Signalled when the recording session has either completed or been cancelled.
    /// </summary>
    internal AsyncManualResetEvent SessionCompleted { get; } = new(false, false);

    /// <summary>
    ///     <c>true</c> if the session completed successfully, <c>false</c> if it was cancelled; <c>null</c> until one has
    ///     finished.
    /// </summary>
    internal bool? SessionSucceeded { get; private set; }

    /// <summary>
    ///     The recording results captured when the recording window completed; <c>null</c> if it has not or was cancelled.
    /// </summary>
    internal RecordingCompletedArgs? CompletedArgs { get; private set; }

    /// <summary>
    /// True only when the recording process reported the outcome itself; a host-side
    /// SignalSessionCancelled leaves it false.
    /// </summary>
    internal bool HasClientTerminalOutcome {
        get {
            using (gate.EnterScope()) {
                return hasClientTerminalOutcome;
            }
        }
    }

    public void Dispose() => metricsUriSubscription.Dispose();

    public Task<ScreenRecorder2HostContext> GetHostContextAsync(CancellationToken cancellationToken = default)
        => Task.FromResult(new ScreenRecorder2HostContext {
            EmailAddress = identification.EmailAddress,
            UserId = identification.UserId,
            HardwareId = identification.HardwareId,
            SubscriptionId = identification.SubscriptionId,
            SubscriptionRegion = identification.SubscriptionRegion,
            Subscription = subscriptionFeatureService.GetSubscriptionMetadata(),
            StorylineSessionId = identification.SessionId,
            MetricsUri = metricsUri?.AbsoluteUri
        });

    /// <summary>
    ///     Called by the recording window once it has written a recording. Stores the results and signals
    ///     <see cref="SessionCompleted" /> to unblock the session coordinator.
    /// </summary>
    /// <remarks>
    ///     Only the first terminal notification per session is applied; a completion that loses the race to a cancellation
    ///     is ignored so the cancellation stands.
    /// </remarks>
    public Task RecordingCompletedAsync(RecordingCompletedArgs args, CancellationToken cancellationToken = default) {
        using (gate.EnterScope()) {
            // A non-null SessionSucceeded marks the session as finished, so the first completion
            // or cancellation wins and later ones are dropped until ResetSession.
            if (!SessionSucceeded.HasValue) {
                CompletedArgs = args;
                SessionSucceeded = true;
                hasClientTerminalOutcome = true;
                // Signalled last and inside the lock, so a woken waiter always finds
                // SessionSucceeded and CompletedArgs already set.
                SessionCompleted.Set();
            }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    ///     Called by the recording window when the user cancels the recording. Signals
    ///     <see cref="SessionCompleted" /> with <see cref="SessionSucceeded" /> set to <c>false</c>.
    /// </summary>
    /// <remarks>
    ///     Only the first terminal notification per session is applied; a cancellation that loses the race to a
    ///     completion is ignored so the completion stands.
    /// </remarks>
    public Task RecordingCancelledAsync(CancellationToken cancellationToken = default) {
        SetCancelled(fromClient: true);
        return Task.CompletedTask;
    }

    /// <summary>
    ///     Creates a fresh session cycle before a new recording process starts.
    /// </summary>
    internal void ResetSession() {
        // Clearing the results and resetting the event under one lock keeps a late notification
        // from landing between the two steps.
        using (gate.EnterScope()) {
            SessionSucceeded = null;
            CompletedArgs = null;
            hasClientTerminalOutcome = false;
            SessionCompleted.Reset();
        }
    }

    /// <summary>
    /// A cancellation raised by the host, not the recording process, so the client-outcome flag is
    /// not set.
    /// </summary>
    internal void SignalSessionCancelled() => SetCancelled(fromClient: false);

    /// <summary>
    ///     Returns the current session's terminal result if a terminal notification has already been applied, so a caller
    ///     that begins waiting after the notification does not miss it.
    /// </summary>
    internal bool TryGetCompletedResult(out bool succeeded, out RecordingCompletedArgs? args) {
        using (gate.EnterScope()) {
            if (SessionSucceeded is { } completed) {
                succeeded = completed;
                args = CompletedArgs;
                return true;
            }

            succeeded = false;
            args = null;
            return false;
        }
    }

    void SetCancelled(bool fromClient) {
        using (gate.EnterScope()) {
            if (!SessionSucceeded.HasValue) {
                SessionSucceeded = false;
                // A cancelled session never carries recording results, even if a completion
                // arrives later.
                CompletedArgs = null;
                if (fromClient)
                    hasClientTerminalOutcome = true;

                SessionCompleted.Set();
            }
        }
    }

}
