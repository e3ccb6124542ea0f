/*
 * Publishes sessions through a ReplaySubject of size one, so late subscribers get the latest
 * session. From construction, a timer waits for a first session and publishes a signed-out session
 * if none arrives in time. Whichever session comes first stops and disposes the timer. Initialize
 * then merges SessionChanged events with a single SignInAsync call, drops consecutive duplicates,
 * updates IsSignedIn and publishes each session.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Zaldaren.Model;
using JetBrains.Annotations;

namespace Zaldaren.ThreeSixty.Model;

public sealed class SessionObservable : IRefreshTokenDataProvider, ISignInState, IObservable<ISession>, IInitializable<ISignIn>, IDisposable
{
    /// <summary>
    /// If nothing is published within this time after construction, the timer publishes a
    /// SignedOutSession.
    /// </summary>
    private static readonly TimeSpan InitialSignInTimeout = TimeSpan.FromSeconds(100);

    private IDisposable signInSubscription;

    private readonly ReplaySubject<ISession> subject;

    private readonly ITimer timer;

    private readonly IDisposable timerSubscription;
    private ISignIn signIn;
    public bool IsSignedIn { get; private set; }

    /// <summary>
    /// Needs Initialize to have set signIn first, and blocks the calling thread until the refresh
    /// token data task completes.
    /// </summary>
    public Dictionary<string, object> RefreshTokenData => signIn.GetRefreshTokenData().Result;

    public SessionObservable(ITimerFactory timerFactory)
    {
        subject = new ReplaySubject<ISession>(1);
        timer = timerFactory.Create(() => { subject.OnNext(new SignedOutSession()); });
        timer.Change(InitialSignInTimeout);

        // The subject is still empty when this subscribes, so the handler cannot run before
        // timerSubscription is assigned. The first session, real or timed out, tears down the
        // timer and this subscription.
        timerSubscription = subject.Subscribe(session =>
        {
            timerSubscription.Dispose();
            timer.Stop();
            timer.Dispose();
        });
    }

    public void Dispose()
    {
        timerSubscription.Dispose();
        timer.Dispose();
        subject.Dispose();
        signInSubscription?.Dispose();
    }

    public void Initialize(ISignIn signIn)
    {
        // The sign-in call and the event stream race into one sequence. DistinctUntilChanged uses
        // the sessions' default equality, not SessionExtensions.IsEqual.
        signInSubscription =
            Observable.Merge(
                        Observable.FromEventPattern<EventArgs<ISession>>(
                                handler => signIn.SessionChanged += handler,
                                handler => signIn.SessionChanged -= handler)
                            .Select(args => args.EventArgs.Value),
                        Observable.StartAsync(() => signIn.SignInAsync("session changed")))
                    .DistinctUntilChanged()
                    .Subscribe(session =>
                    {
                        IsSignedIn = session.SignInResult.IsSignedIn;

                        subject.OnNext(session);
                    });

        this.signIn = signIn;
    }

    public IDisposable Subscribe(IObserver<ISession> observer)
    {
        return subject.Subscribe(observer);
    }

    /// <summary>
    /// Fixed session published on timeout: empty strings, Unknown subscription values and a
    /// SignedOut result. Publish to Review, Rise and text-to-speech report true, and the other
    /// feature flags report false.
    /// </summary>
    [UsedImplicitly]
    private sealed class SignedOutSession : ISession
    {
        public string EmailAddress => string.Empty;
        public string UserId => string.Empty;
        public string MachineId => string.Empty;
        public string IdToken => string.Empty;
        public SignInResult SignInResult => SignInResult.SignedOut;
        public string SubscriptionId => string.Empty;
        public SubscriptionRegion SubscriptionRegion => SubscriptionRegion.Unknown;
        public SubscriptionState SubscriptionState => SubscriptionState.Unknown;
        public SubscriptionType SubscriptionType => SubscriptionType.Unknown;
        public bool IsTeamAdmin => false;
        public bool IsTeamSlidesEnabled => false;
        public bool IsTeamMediaEnabled => false;
        public bool IsPublishToReviewEnabled => true;
        public bool IsReachEnabled => false;
        public bool IsRiseEnabled => true;
        public bool IsTextToSpeechEnabled => true;
        public DateTimeOffset? TrialExpiration => null;
        public DateTimeOffset? RateLimitReset => null;
        public Version ServiceVersion => null;
    }
}
