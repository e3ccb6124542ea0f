using System;
using Zaldaren.ThreeSixty.Model;
namespace ElbeLia.Subscription;

using System.Reactive.Subjects;

/// <summary>
/// Replays the current subscription region to new subscribers, starting at Global.
/// </summary>
internal sealed class SubscriptionRegionObservable : IObservable<SubscriptionRegion>, IDisposable
{
    private readonly IDisposable sessionSubscription;
    private readonly BehaviorSubject<SubscriptionRegion> subscriptionRegionSubject;
    private SubscriptionRegion subscriptionRegion = SubscriptionRegion.Global;

    public SubscriptionRegionObservable(IObservable<ISession> sessionObservable)
    {
        // The BehaviorSubject gives every subscriber the latest region at once, even if it
        // subscribes after a session change.
        this.subscriptionRegionSubject = new BehaviorSubject<SubscriptionRegion>(this.subscriptionRegion);
        this.sessionSubscription = sessionObservable.Subscribe(this.OnSessionChanged);
    }

    public void Dispose()
    {
        this.sessionSubscription?.Dispose();
        this.subscriptionRegionSubject.Dispose();
    }

    public IDisposable Subscribe(IObserver<SubscriptionRegion> observer)
    {
        return this.subscriptionRegionSubject.Subscribe(observer);
    }

    private void OnSessionChanged(ISession session)
    {
        // return early if the subscription has not changed
        if (session.SubscriptionRegion == this.subscriptionRegion)
        {
            return;
        }

        // Unknown is reported as Global, so subscribers never receive Unknown.
        this.subscriptionRegion = session.SubscriptionRegion == SubscriptionRegion.Unknown ? SubscriptionRegion.Global : session.SubscriptionRegion;
        this.subscriptionRegionSubject.OnNext(this.subscriptionRegion);
    }
}
