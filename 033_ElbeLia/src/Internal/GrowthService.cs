using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using static Zaldaren.Instances;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Growth;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Timeline.Interfaces.Model;
using GrowthIdentityResponse = Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse;

namespace ElbeLia.Internal
{
    internal sealed class GrowthService : ObservableBase<GrowthIdentityResponse>, IGrowthService
    {
        private const string LocalizationTrialExperienceSelfCampaign = "LOCALIZATION_TRIAL_EXPERIENCE_SELF_CAMPAIGN";
        private const string LocalizationTrialExperienceDemoCampaign = "LOCALIZATION_TRIAL_EXPERIENCE_DEMO_CAMPAIGN";

        /// <summary>
        /// The multicasted identity observable
        /// </summary>
        private readonly IObservable<GrowthIdentityResponse> identityObservable;

        /// <summary>
        /// The subscription to the identity observable
        /// </summary>
        private readonly IDisposable subscription;

        /// <summary>
        /// The identity subject
        /// </summary>
        private readonly ReplaySubject<GrowthIdentityResponse> identitySubject;

        /// <summary>
        /// The identity parameters
        /// </summary>
        private readonly EngagementIdentityParameters parameters;

        public IObservable<bool> IsInLocalizationTrialExperienceCampaign { get; }

        public GrowthService(
            IObservable<ISession> sessionManager,
            IScheduler scheduler,
            ITime time,
            IGrowth growth,
            JoinableTaskFactory jtf)
        {
            // Get a heartbeat timer that ticks once every 30 minutes
            var heartbeat = Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(30), scheduler);

            // Using the heartbeat timer and the authentication state, refresh the identity every 30 minutes or
            // when we sign in
            var identity = heartbeat.CombineLatest(sessionManager,
                    (hb, session) => session)
                .Where(session => session.SignInResult == SignInResult.SignedIn)
                .Select(a =>
                {
                    try
                    {
                        // Blocks the timer thread until the fetch finishes, so ticks are handled
                        // one at a time; parameters is never assigned here, so it is passed as its
                        // default.
                        return jtf.Run(() => growth.GetIdentityAsync(parameters, CancellationToken.None));
                    }
                    catch (Exception ex)
                    {
                        // A failed or cancelled fetch is reported and turned into null, which the
                        // next filter drops, so the stream keeps running.
                        ErrorReporter.SendSilentlyAsync(ex).Forget();
                        return null;
                    }
                })
                .Where(response => response != null);

            // Create a subject that holds the latest result
            identitySubject = new ReplaySubject<GrowthIdentityResponse>(1);

            // Publish the multicast observable
            identityObservable = identity.Multicast(identitySubject).RefCount();

            // Subscribe to the observable so we always get a the latest identity/experiment details
            subscription = identityObservable.Subscribe(
                _ => { },
                ex => ErrorReporter.SendSilentlyAsync(ex).Forget());

            // Each new subscriber first gets the replayed latest identity, so the flag is known at
            // once once a fetch has succeeded.
            IsInLocalizationTrialExperienceCampaign = identityObservable.Select(IsInLocalizationCampaign);
        }

        private static bool IsInLocalizationCampaign(GrowthIdentityResponse response)
        {
            if (response?.Campaigns == null)
            {
                return false;
            }

            // Checked when each response arrives, not again later, so a campaign that starts or
            // ends between refreshes shows up only on the next fetch, up to 30 minutes later.
            var now = DateTime.UtcNow;
            // Both bounds are inclusive: a campaign running from 09:00 to 17:00 counts at exactly
            // 17:00.
            return response.Campaigns.Any(campaign =>
                (campaign.Name == LocalizationTrialExperienceSelfCampaign || campaign.Name == LocalizationTrialExperienceDemoCampaign)
                && now >= campaign.StartDate
                && now <= campaign.EndDate);
        }

        /// <summary>
        /// Listeners share the one multicast source instead of starting their own timer and
        /// fetches.
        /// </summary>
        protected override IDisposable SubscribeCore(IObserver<GrowthIdentityResponse> observer)
        {
            return identityObservable.Subscribe(observer);
        }

        /// <summary>
        /// Stops the internal subscription first, then the subject that replays the last result.
        /// </summary>
        public void Dispose()
        {
            subscription?.Dispose();
            identitySubject?.Dispose();
        }
    }
}
