/*
 * Keeps a set of feature toggles in step with a stream of sessions. After each session it
 * republishes itself through a BehaviorSubject, so a new subscriber gets the current instance at
 * once and every later update after that.
 */
using System;
using System.Reactive.Subjects;

namespace Zaldaren.ThreeSixty.Model;

public sealed class ServiceToggles : IServiceToggles, IObservable<IServiceToggles>, IDisposable
{
    private readonly IDisposable sessionObservableSubscription;
    private readonly BehaviorSubject<IServiceToggles> subject;

    public ServiceToggles(IObservable<ISession> sessionObservable)
    {
        // The subject is created before the subscription because a source that emits on subscribe
        // calls OnNext at once. Until a session arrives, every flag reads false.
        subject = new BehaviorSubject<IServiceToggles>(this);

        sessionObservableSubscription = sessionObservable.Subscribe(session =>
        {
            IsTeamSlidesEnabled = session.IsTeamSlidesEnabled;
            // Always false, whatever the session reports.
            IsTeamMediaEnabled = false;
            IsPublishToReviewEnabled = session.IsPublishToReviewEnabled;
            IsReachEnabled = session.IsReachEnabled;
            IsRiseEnabled = session.IsRiseEnabled;
            IsTextToSpeechEnabled = session.IsTextToSpeechEnabled;

            // The same instance is emitted each time, so observers read the flags just written.
            subject.OnNext(this);
        });
    }

    public bool IsTeamSlidesEnabled { get; private set; }
    public bool IsTeamMediaEnabled { get; private set; }
    public bool IsPublishToReviewEnabled { get; private set; }
    public bool IsReachEnabled { get; private set; }
    public bool IsRiseEnabled { get; private set; }
    public bool IsTextToSpeechEnabled { get; private set; }

    public void Dispose()
    {
        subject.Dispose();
        sessionObservableSubscription?.Dispose();
    }

    public IDisposable Subscribe(IObserver<IServiceToggles> observer)
    {
        return subject.Subscribe(observer);
    }
}
