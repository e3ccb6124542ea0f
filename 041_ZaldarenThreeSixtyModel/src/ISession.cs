using System;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Snapshot of the signed-in user, the subscription and the feature flags. A new snapshot reaches
  /// listeners through ISignIn.SessionChanged.
  /// </summary>
  public interface ISession
  {
    string EmailAddress { get; }
    
    string UserId { get; }
    
    string MachineId { get; }

    /// <summary>
    /// Returns an indication of whether team slides are enabled
    /// </summary>
    bool IsTeamSlidesEnabled { get; }
    bool IsTeamMediaEnabled { get; }
    bool IsPublishToReviewEnabled { get; }
    bool IsReachEnabled { get; }
    bool IsRiseEnabled { get; }
    bool IsTextToSpeechEnabled { get; }

    /// <summary>
    /// Avoid this token, because it may already be expired.
    /// </summary>
    [System.Obsolete("Token may be expired. See commit message for details.")]
    string IdToken { get; }

    SignInResult SignInResult { get; }

    string SubscriptionId { get; }
    
    SubscriptionRegion SubscriptionRegion { get; }

    SubscriptionState SubscriptionState { get; }

    SubscriptionType SubscriptionType { get; }

    bool IsTeamAdmin { get; }
    
    /// <summary>
    /// Null when the subscription has no trial expiration.
    /// </summary>
    DateTimeOffset? TrialExpiration { get; }
    
    /// <summary>
    /// Null when no rate-limit reset time is known.
    /// </summary>
    DateTimeOffset? RateLimitReset { get; }

    /// <summary>
    /// Indicates the version of the service in use.
    /// </summary>
    Version ServiceVersion { get; }
  }
}
