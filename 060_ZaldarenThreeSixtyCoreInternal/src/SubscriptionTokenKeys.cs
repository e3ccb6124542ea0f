/*
 * Holds the string keys used to read and write entries in the subscription token payload.
 * SubscriptionFactory adds entries under HasReachKey and SubscriptionRegionKey and compares the
 * SubscriptionIdKey entry against the access token's id. Keys are matched exactly as written, so
 * TypeKey reads the "plan" entry.
 */
namespace Zaldaren.ThreeSixty.Core.Internal;

// Properties can be added as they are supported and needed.
internal sealed class SubscriptionTokenKeys
{
    public const string OfflineAllowedFromKey = "offline_allowed_from";
    public const string OfflineAllowedUntilKey = "offline_allowed_until";
    public const string StateKey = "state";
    public const string TypeKey = "plan";
    public const string TrialAllowedUntilKey = "trial_allowed_until";
    public const string IsTeamAdminKey = "is_team_admin";
    public const string HasReachKey = "has_reach";

    public const string ServiceToggleDictionaryKey = "features";
    public const string ReviewServiceKey = "enable_review";
    public const string TeamSlidesServiceKey = "enable_teamslides";
    public const string TeamMediaServiceKey = "enable_team_media";
    public const string RiseServiceKey = "enable_rise";
    public const string TextToSpeechServiceKey = "enable_text_to_speech";

    public const string UserIdKey = "user_id";
    public const string SubscriptionIdKey = "subscription_id";
    public const string SubscriptionRegionKey = "subscription_region";
}
