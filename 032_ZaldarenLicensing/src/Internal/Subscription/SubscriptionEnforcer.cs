/*
 * Decides when the signed-out prompt may appear. It copies the active command and dialog counts
 * from two streams and checks that the application is ready; while any of these block, enforcement
 * is postponed, and every count change tries it again. A pending flag is set when the user is
 * signed out and cleared as a prompt cycle starts, so each sign-out leads to one cycle. Sign-in
 * changes reported by the base class either dismiss the open prompt or start a new cycle on a
 * worker thread. The counters and the flag share one lock.
 */
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Serilog;
using System;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zaldaren.Licensing.Internal.Subscription;

/// <summary>
///   Exposes a concrete implementation of the <see cref="SubscriptionEnforcerBase" /> contract.
/// </summary>
internal sealed class SubscriptionEnforcer : SubscriptionEnforcerBase
{
    /// <summary>
    /// Guards both counters and the pending flag, which stream callbacks and worker threads write.
    /// </summary>
    private readonly object enforceStateLock = new();

    private int activeCommandCount;
    private int activeDialogCount;
    /// <summary>
    /// True while a sign-out still needs a prompt. Enforce clears it under the lock before showing
    /// one, so two concurrent callers cannot open two prompts for the same sign-out.
    /// </summary>
    private bool enforcePending;

    private readonly IDisposable whenCommandCompletedSubscription;
    private readonly IDisposable whenMetroFormShowDialogStateChangedSubscription;
    private readonly ISubscriptionApplication subscriptionApplication;

    private bool IsEnforceSuspended
    {
        get
        {
            // Suspended while any command runs or dialog is open, or while the application is
            // absent or not ready; for example, a command count of 1 blocks the prompt. Monitor
            // locks are re-entrant, so reading this inside Enforce's lock does not deadlock.
            lock (this.enforceStateLock) return this.activeDialogCount != 0 || this.activeCommandCount != 0 || !(subscriptionApplication?.IsReady ?? false);
        }
    }

    public SubscriptionEnforcer(IObservable<ISession> sessionObservable,
                                ISubscriptionEnforcerDialog subscriptionEnforcerDialog,
                                ISubscriptionApplication subscriptionApplication,
                                IObservable<ActiveCommandCount> whenActiveCommandCountChanged,
                                IObservable<ActiveDialogCount> whenActiveDialogCountChanged,
                                IProductInformation productInformation,
                                ILegacyAnalytics analytics,
                                ILogger logger)
        : base(sessionObservable, subscriptionEnforcerDialog, productInformation, analytics, logger)
    {
        this.subscriptionApplication = subscriptionApplication;

        // Each new count is stored, then enforcement is retried outside the lock on the publishing
        // thread. For example, when the count drops from 1 to 0 after a command finishes, a
        // pending prompt can finally appear.
        this.whenCommandCompletedSubscription = whenActiveCommandCountChanged.Subscribe(newActiveCommandCount =>
                                                                                        {
                                                                                            lock (this.enforceStateLock)
                                                                                            {
                                                                                                this.activeCommandCount = newActiveCommandCount.Value;
                                                                                            }

                                                                                            Enforce(this.subscriptionApplication.GetParentWindow());
                                                                                        });

        this.whenMetroFormShowDialogStateChangedSubscription = whenActiveDialogCountChanged.Subscribe(newActiveDialogCount =>
                                                                                                     {
                                                                                                         lock (this.enforceStateLock)
                                                                                                         {
                                                                                                             this.activeDialogCount = newActiveDialogCount.Value;
                                                                                                         }

                                                                                                         Enforce(this.subscriptionApplication.GetParentWindow());
                                                                                                     });

        // The base constructor has already subscribed and starts IsSignedIn at true. A prompt
        // becomes pending here only if a signed-out session was already delivered during that
        // subscription.
        this.enforcePending = !IsSignedIn;
    }

    /// <inheritdoc />
    public override void Dispose()
    {
        base.Dispose();
        // The base class stops session updates and dismisses the prompt first, so the count
        // streams are unsubscribed last.
        this.whenCommandCompletedSubscription.Dispose();
        this.whenMetroFormShowDialogStateChangedSubscription.Dispose();
    }

    /// <inheritdoc />
    public override bool Enforce(IWin32Window parentWindow)
    {
        lock (this.enforceStateLock)
        {
            // Returns early without prompting when signed in, when nothing is pending, or when
            // suspended. In the suspended case the flag stays set, so a later count change can
            // still show the prompt.
            if (IsSignedIn || !enforcePending || IsEnforceSuspended)
            {
                return IsSignedIn;
            }

            enforcePending = false;
        }

        // Show blocks until the prompt closes. The loop repeats while still signed out and
        // ExecuteSignedOutAction returns false; the final IsSignedIn check catches a sign-in that
        // finished during that action.
        do
        {
            this.SubscriptionEnforcerDialog.Show(parentWindow);
        }
        while (!IsSignedIn && !this.subscriptionApplication.ExecuteSignedOutAction() && !IsSignedIn);

        return IsSignedIn;
    }

    /// <inheritdoc />
    protected override async void OnIsSignedInChanged()
    {
        lock (this.enforceStateLock)
        {
            // Re-arms the prompt on sign-out and clears any pending one on sign-in.
            this.enforcePending = !IsSignedIn;
        }

        // Dismiss if user signed back in in another process
        if (IsSignedIn)
        {
            this.SubscriptionEnforcerDialog.Dismiss();
        }
        else
        {
            // Enforce is moved to the thread pool so the session callback is not held up by the
            // modal prompt. The dispatcher moves the prompt onto the parent window's thread when
            // needed.
            if (!IsEnforceSuspended)
            {
                // Try to re-enforce
                await Task.Run(() => Enforce(subscriptionApplication.GetParentWindow()))
                          .ConfigureAwait(false);
            }
        }
    }
}
