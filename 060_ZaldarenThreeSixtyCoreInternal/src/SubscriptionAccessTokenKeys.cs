/*
 * Names the claim type and the keys used for subscription data in an access token; no code in this
 * file reads them.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class SubscriptionAccessTokenKeys
    {
        public const string ZaldarenIdKey = "aid";
        public const string UserSubscriptionClaimType = "user_subscription";

        public const string SubscriptionKey = "subscription";
        public const string SubscriptionIdKey = "id";
        public const string SubscriptionRegionKey = "region";
        public const string StateKey = "status";
        public const string HasReachKey = "has_reach";
    }
}
