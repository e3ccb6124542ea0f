using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.Internal;
using Microsoft.VisualStudio.Threading;
using Xunit;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.Growth;
using GrowthIdentityResponse = Zaldaren.ThreeSixty.Model.Growth.GrowthIdentityResponse;

namespace Zaldaren.Tests.AuthoringStart
{
    /// <summary>
    /// The identity the program refreshes every 30 minutes for a signed-in user (GrowthService).
    /// </summary>
    public sealed class GrowthServiceTests
    {
        [Fact]
        public void AFailedFetchIsFollowedByTheNextHeartbeatsIdentity()
        {
            var reporter = Zaldaren.Instances.ErrorReporter;
            Zaldaren.Instances.ErrorReporter = new QuietErrorReporter();
            try
            {
                var scheduler = new HistoricalScheduler();
                var growth = new FirstFetchFailsGrowth();
                var received = new List<GrowthIdentityResponse>();
                var service = new GrowthService(new BehaviorSubject<ISession>(new SignedInSession()), scheduler, null, growth, new JoinableTaskContext().Factory);
                using (service.Subscribe(received.Add, _ => { }))
                {
                    // The first heartbeat's fetch fails; the one 30 minutes later succeeds.
                    scheduler.AdvanceBy(TimeSpan.FromMinutes(30));
                }

                service.Dispose();

                Assert.Equal(2, growth.Fetches);
                Assert.Single(received);
            }
            finally
            {
                Zaldaren.Instances.ErrorReporter = reporter;
            }
        }

        private sealed class FirstFetchFailsGrowth : IGrowth
        {
            public int Fetches { get; private set; }

            public Task<GrowthIdentityResponse> GetIdentityAsync(EngagementIdentityParameters parameters, CancellationToken cancellationToken)
            {
                Fetches++;
                return Fetches == 1
                    ? Task.FromException<GrowthIdentityResponse>(new System.Net.Http.HttpRequestException("The service is unreachable."))
                    : Task.FromResult(new GrowthIdentityResponse(null, new List<Campaign>()));
            }

            [Obsolete]
            public Task<Zaldaren.ThreeSixty.Model.GrowthIdentityResponse> GetIdentityAsync(bool forceEngagement, CancellationToken cancellationToken) => throw new NotSupportedException();

            public Task<CreditPurchaserIdentity> GetCreditPurchaserAsync(CancellationToken cancellationToken) => throw new NotSupportedException();

            public Task CreateEngagementAsync(string requestJson, CancellationToken cancellationToken) => throw new NotSupportedException();

            public Task UpdateEngagementAsync(string requestJson, CancellationToken cancellationToken) => throw new NotSupportedException();

            [Obsolete]
            public Task<Zaldaren.ThreeSixty.Model.StorylineEngagement> GetEngagementPayloadAsync(string action, string lang, CancellationToken cancellationToken) => throw new NotSupportedException();

            public Task<Zaldaren.ThreeSixty.Model.StorylineEngagement> GetEngagementPayloadAsync(EngagementPayloadParameters parameters, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        private sealed class SignedInSession : ISession
        {
            public string EmailAddress => "user@example.com";
            public string UserId => "user";
            public string MachineId => "machine";
            public bool IsTeamSlidesEnabled => false;
            public bool IsTeamMediaEnabled => false;
            public bool IsPublishToReviewEnabled => false;
            public bool IsReachEnabled => false;
            public bool IsRiseEnabled => false;
            public bool IsTextToSpeechEnabled => false;
            public string IdToken => string.Empty;
            public SignInResult SignInResult => SignInResult.SignedIn;
            public string SubscriptionId => string.Empty;
            public SubscriptionRegion SubscriptionRegion => SubscriptionRegion.Unknown;
            public SubscriptionState SubscriptionState => SubscriptionState.Unknown;
            public SubscriptionType SubscriptionType => SubscriptionType.Unknown;
            public bool IsTeamAdmin => false;
            public DateTimeOffset? TrialExpiration => null;
            public DateTimeOffset? RateLimitReset => null;
            public Version ServiceVersion => null;
        }

        private sealed class QuietErrorReporter : IErrorReporter
        {
            public event EventHandler<IErrorReport> ErrorInterceptedByTests;

            public Task SendReachedUnreachableAsync(string message, [CallerLineNumber] int sourceLineNumber = 0, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "") => Task.CompletedTask;

            public Task SendSilentlyAsync(Exception exception) => Task.CompletedTask;

            public Task SendThrottledSilentlyAsync(Exception exception, [CallerLineNumber] int sourceLineNumber = 0, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "") => Task.CompletedTask;

            public Task HandleForegroundExceptionAsync(Exception exception) => Task.CompletedTask;

            public void HandleForegroundException(Exception exception)
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
