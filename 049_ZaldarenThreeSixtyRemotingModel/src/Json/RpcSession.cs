using System;
using Zaldaren.ThreeSixty.Model;

using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model.Json;

/// <summary>
/// A session as it goes over JSON-RPC. The property names are the message keys; renaming one
/// breaks the other side.
/// </summary>
[MessagePackObject(keyAsPropertyName: true)]
public record RpcSession(
    string EmailAddress,
    string UserId,
    string MachineId,
    string IdToken,
    SignInResult SignInResult,
    string SubscriptionId,
    SubscriptionRegion SubscriptionRegion,
    SubscriptionState SubscriptionState,
    SubscriptionType SubscriptionType,
    bool IsTeamAdmin,
    bool IsTeamSlidesEnabled,
    bool IsTeamMediaEnabled,
    bool IsPublishToReviewEnabled,
    bool IsReachEnabled,
    bool IsRiseEnabled,
    bool IsTextToSpeechEnabled,
    DateTimeOffset? TrialExpiration,
    DateTimeOffset? RateLimitReset,
    Version ServiceVersion) : ISession
{
    public RpcSession(ISession session)
        : this(
            session.EmailAddress,
            session.UserId,
            session.MachineId,
            session.IdToken,
            session.SignInResult,
            session.SubscriptionId,
            session.SubscriptionRegion,
            session.SubscriptionState,
            session.SubscriptionType,
            session.IsTeamAdmin,
            session.IsTeamSlidesEnabled,
            session.IsTeamMediaEnabled,
            session.IsPublishToReviewEnabled,
            session.IsReachEnabled,
            session.IsRiseEnabled,
            session.IsTextToSpeechEnabled,
            session.TrialExpiration,
            session.RateLimitReset,
            session.ServiceVersion)
    {
    }
}
