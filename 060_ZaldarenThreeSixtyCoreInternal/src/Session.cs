/*
 * Holds an immutable snapshot of a user's sign-in state and subscription flags. Both public
 * constructors delegate to the private one, which sets every property. The email-and-result form
 * uses empty strings for the ids and token and passes no subscription. Neither public form sets a
 * rate limit reset, so RateLimitReset stays null.
 */
using System;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class Session : ISession
    {
        public Session(string emailAddress, string userId, string machineId, string idToken,
            ISubscription subscription, SignInResult signInResultStatus)
            : this(emailAddress, userId, machineId, idToken, signInResultStatus, null, subscription)
        { }

        public Session(string emailAddress, SignInResult signInResult)
            : this(emailAddress, string.Empty, string.Empty, string.Empty, signInResult, null, null)
        { }

        private Session(string emailAddress, string userId, string machineId, string idToken,
            SignInResult signInResult, DateTimeOffset? rateLimitReset, ISubscription subscription)
        {
            EmailAddress = emailAddress;
            UserId = userId;
            MachineId = machineId;
            IdToken = idToken;
            SignInResult = signInResult;
            RateLimitReset = rateLimitReset;
            // With no subscription, the subscription-derived properties keep their defaults: a
            // null id, default enum values, false flags and a null trial expiration.
            if (subscription == null) return;
            SubscriptionId = subscription.SubscriptionId;
            SubscriptionRegion = subscription.Region;
            SubscriptionState = subscription.State;
            SubscriptionType = subscription.Type;
            TrialExpiration = subscription.TrialExpiration;
            IsTeamAdmin = subscription.IsTeamAdmin;
            IsTeamSlidesEnabled = subscription.IsTeamSlidesEnabled;
            IsTeamMediaEnabled = subscription.IsTeamMediaEnabled;
            IsPublishToReviewEnabled = subscription.IsPublishToReviewEnabled;
            IsReachEnabled = subscription.IsReachEnabled;
            IsRiseEnabled = subscription.IsRiseEnabled;
            IsTextToSpeechEnabled = subscription.IsTextToSpeechEnabled;
        }

        public string EmailAddress { get; }
        public string UserId { get; }
        public string MachineId { get; }
        public string IdToken { get; }
        public SignInResult SignInResult { get; }
        public string SubscriptionId { get; }
        public SubscriptionRegion SubscriptionRegion { get; }
        public SubscriptionState SubscriptionState { get; }
        public SubscriptionType SubscriptionType { get; }
        public bool IsTeamAdmin { get; }
        public bool IsTeamSlidesEnabled { get; }
        public bool IsTeamMediaEnabled { get; }
        public bool IsPublishToReviewEnabled { get; }
        public bool IsReachEnabled { get; }
        public bool IsRiseEnabled { get; }
        public bool IsTextToSpeechEnabled { get; }
        public DateTimeOffset? TrialExpiration { get; }
        public DateTimeOffset? RateLimitReset { get; }

        /// <summary>
        /// Read once when the type is initialized, so every Session reports the same entry assembly
        /// version.
        /// </summary>
        private static readonly Version ServiceVersionInfo = AssemblyEx.GetEntryAssemblyVersion();
        public Version ServiceVersion => ServiceVersionInfo;
    }
}
