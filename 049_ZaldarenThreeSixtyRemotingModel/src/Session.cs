/*
 * Takes a snapshot of an ISession when it is built: the public constructor reads each session
 * property once into a private-set auto-property. Later changes on the source session are
 * therefore not seen by this object. The [Serializable] attribute and the SerializationInfo
 * constructor let the runtime rebuild an instance. That constructor does no work of its own and
 * leaves restoring state to SerializableBase.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Serializable version of <see cref="ISession" />.
    /// </summary>
    [Serializable]
    public sealed class Session : SerializableBase, ISession
    {
        /// <summary>Constructs <see cref="Session" />.</summary>
        /// <param name="session">The configuration used to instantiate the type.</param>
        public Session(ISession session)
        {
            // A null session throws NullReferenceException here, before any property is set.
            EmailAddress = session.EmailAddress;
            UserId = session.UserId;
            MachineId = session.MachineId;
            // The token is copied as it is; nothing here checks or refreshes it.
            IdToken = session.IdToken;
            // The sign-in result is copied as it stood when the snapshot was taken.
            SignInResult = session.SignInResult;
            SubscriptionId = session.SubscriptionId;
            SubscriptionRegion = session.SubscriptionRegion;
            // The subscription region, state and type are value copies, so the snapshot keeps them
            // even if the source subscription changes later.
            SubscriptionState = session.SubscriptionState;
            SubscriptionType = session.SubscriptionType;
            // The team and feature flags are read once. If a flag changes on the source after
            // construction, this copy keeps the old value until a new Session is built.
            IsTeamAdmin = session.IsTeamAdmin;
            IsTeamSlidesEnabled = session.IsTeamSlidesEnabled;
            IsTeamMediaEnabled = session.IsTeamMediaEnabled;
            IsPublishToReviewEnabled = session.IsPublishToReviewEnabled;
            IsReachEnabled = session.IsReachEnabled;
            IsRiseEnabled = session.IsRiseEnabled;
            IsTextToSpeechEnabled = session.IsTextToSpeechEnabled;
            // Both timestamps are nullable. A null on the source stays null here, for example a
            // session with no trial has no TrialExpiration.
            TrialExpiration = session.TrialExpiration;
            RateLimitReset = session.RateLimitReset;
            // The Version reference is shared with the source; Version instances are immutable.
            ServiceVersion = session.ServiceVersion;
        }

        /// <summary>
        /// Private, so only the serialization runtime calls it. It adds nothing beyond the base
        /// constructor.
        /// </summary>
        private Session(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <inheritdoc cref="ISession.EmailAddress" />
        public string? EmailAddress { get; private set; }

        /// <inheritdoc cref="ISession.UserId" />
        public string? UserId { get; private set; }

        /// <inheritdoc cref="ISession.MachineId" />
        public string? MachineId { get; private set; }

        /// <inheritdoc cref="ISession.IdToken" />
        public string? IdToken { get; private set; }

        /// <inheritdoc cref="ISession.SignInResult" />
        public SignInResult SignInResult { get; private set; }

        /// <inheritdoc cref="ISession.SubscriptionId" />
        public string? SubscriptionId { get; private set; }

        /// <inheritdoc cref="ISession.SubscriptionRegion" />
        public SubscriptionRegion SubscriptionRegion { get; private set; }

        /// <inheritdoc cref="ISession.SubscriptionState" />
        public SubscriptionState SubscriptionState { get; private set; }

        /// <inheritdoc cref="ISession.SubscriptionType" />
        public SubscriptionType SubscriptionType { get; private set; }

        /// <inheritdoc cref="ISession.IsTeamAdmin" />
        public bool IsTeamAdmin { get; private set; }

        /// <inheritdoc cref="ISession.IsTeamSlidesEnabled" />
        public bool IsTeamSlidesEnabled { get; private set; }

        /// <inheritdoc cref="ISession.IsTeamMediaEnabled" />
        public bool IsTeamMediaEnabled { get; private set; }

        /// <inheritdoc cref="ISession.IsPublishToReviewEnabled" />
        public bool IsPublishToReviewEnabled { get; private set; }

        /// <inheritdoc cref="ISession.IsReachEnabled" />
        public bool IsReachEnabled { get; private set; }

        /// <inheritdoc cref="ISession.IsRiseEnabled" />
        public bool IsRiseEnabled { get; private set; }

        /// <inheritdoc cref="ISession.IsTextToSpeechEnabled" />
        public bool IsTextToSpeechEnabled { get; private set; }

        /// <inheritdoc cref="ISession.TrialExpiration" />
        public DateTimeOffset? TrialExpiration { get; private set; }

        /// <inheritdoc cref="ISession.RateLimitReset" />
        public DateTimeOffset? RateLimitReset { get; private set; }

        /// <inheritdoc cref="ISession.ServiceVersion" />
        public Version ServiceVersion { get; private set; }
    }
}
