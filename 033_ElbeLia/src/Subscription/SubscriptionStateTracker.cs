/*
 * Mirrors the subscription state of each incoming session, raising StateChanged only when it
 * differs from the stored value; ForceActiveSubscription overrides it to Active.
 */
using Zaldaren.ThreeSixty.Model;
namespace ElbeLia.Subscription;

using System;

internal sealed class SubscriptionStateTracker : ISubscriptionStateProvider, IDisposable
{
    private readonly IDisposable sessionSubscription;

    public event EventHandler StateChanged;

    /// <summary>
    /// Starts at the enum's default value, so a first session carrying that same value raises no
    /// event.
    /// </summary>
    public SubscriptionState State { get; private set; }

    public SubscriptionStateTracker(IObservable<ISession> sessionObservable)
    {
        this.sessionSubscription = sessionObservable.Subscribe(session =>
        {
            // return early if the subscription has not changed
            if (this.State == session.SubscriptionState)
            {
                return;
            }

            this.State = session.SubscriptionState;
            this.StateChanged?.Invoke(this, EventArgs.Empty);
        });
    }

    public void Dispose()
    {
        this.sessionSubscription?.Dispose();
    }

    /// <summary>
    /// Raises StateChanged even when State was already Active; a later session whose state differs
    /// from Active overwrites it.
    /// </summary>
    internal void ForceActiveSubscription()
    {
        this.State = SubscriptionState.Active;
        this.StateChanged?.Invoke(this, EventArgs.Empty);
    }
}
