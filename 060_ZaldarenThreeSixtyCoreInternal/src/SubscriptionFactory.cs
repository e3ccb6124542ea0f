/*
 * Builds an ISubscription from two raw JWTs: the subscription token's payload becomes the
 * subscription data, and the access token's user_subscription claim supplies two derived entries
 * that are added to it. has_reach is set only when the access token confirms it and agrees on the
 * subscription id, and the region is read from the same claim. The enriched payload is then
 * passed, with the offline validator and a logger scoped to Subscription, to the new Subscription.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;
using Serilog;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class SubscriptionFactory : ISubscriptionFactory
{
    private readonly IOfflineValidator _offlineValidator;
    private readonly IJwtHelper _jwtHelper;
    private readonly ILogger _logger;

    public SubscriptionFactory(IOfflineValidator offlineValidator, IJwtHelper jwtHelper, ILogger logger)
    {
        _offlineValidator = offlineValidator;
        _jwtHelper = jwtHelper;
        _logger = logger;
    }

    public ISubscription Create(string subscriptionTokenRaw, string accessTokenRaw)
    {
        var subscriptionTokenToken = _jwtHelper.CreateToken(subscriptionTokenRaw);
        var accessToken = _jwtHelper.CreateToken(accessTokenRaw);

        var subscriptionTokenData = subscriptionTokenToken.Payload;
        // May be null when the claim is absent; the null-conditional lookup below and the region
        // parser both handle that case.
        var accessTokenData = accessToken.TryGetClaimAsDictionary("user_subscription");
        // Get the access token subscription data which we can use below to validate the 'has_reach' value.
        var accessTokenUserSubscriptionData = accessTokenData
            ?.FindValue("subscription", (Newtonsoft.Json.Linq.JObject)null);

        // Determine a proper value for "has_reach".
        // The access-token user subscription data must include a 'has_reach' value and matching subscription ids.
        // See GetEffectiveHasReachValue for more details.
        var effectiveHasReachValue = GetEffectiveHasReachValue(subscriptionTokenData, accessTokenUserSubscriptionData?.ToObject<Dictionary<string, object>>());
        subscriptionTokenData.Add(SubscriptionTokenKeys.HasReachKey, effectiveHasReachValue);

        // Parse the region from the access token data.
        var region = SubscriptionRegionParser.ParseRegionFromAccessTokenData(accessTokenData);
        // Unknown is stored when the claim or its region is missing or unrecognised, and
        // SubscriptionVerifier rejects a subscription in that region.
        subscriptionTokenData.Add(SubscriptionTokenKeys.SubscriptionRegionKey, region);

        return new Subscription(_offlineValidator, subscriptionTokenData, _logger.ForContext<Subscription>());
    }

    /// <summary>
    /// Returns true only when the access-token data exists, its has_reach is true and the
    /// subscription token's subscription_id equals the access token's id. For example, has_reach
    /// true with ids "a" and "b" gives false and logs a warning, while has_reach false returns
    /// false without comparing the ids. Two missing ids compare equal.
    /// </summary>
    private bool GetEffectiveHasReachValue(IDictionary<string, object> subscriptionTokenData,
        IDictionary<string, object> accessTokenSubscriptionData)
    {
        bool TokenDataMatches(string name, string subscriptionTokenString, string accessTokenString)
        {
            var mismatch = subscriptionTokenString != accessTokenString;
            if (mismatch)
            {
                _logger.Warning(
                    "Potential subscription validation issue found: The subscription key '{Name}' mismatch found: subscription token value '{SubscriptionTokenString}' is different from the access token value '{AccessTokenString}'.",
                    name, subscriptionTokenString, accessTokenString);
            }

            return mismatch == false;
        }

        if (accessTokenSubscriptionData is null)
        {
            _logger.Warning("Access token data not found when trying to validate access to Reach.");
            // If there is no access token data, we can't validate the subscription so return false.
            return false;
        }

        var hasReach = accessTokenSubscriptionData.FindValue(SubscriptionTokenKeys.HasReachKey, (bool?)null);
        if (hasReach is null)
        {
            _logger.Warning("Reach token 'has_reach' not found in access token data.");
            return false;
        }

        return hasReach.Value && TokenDataMatches("subscription_id",
                   subscriptionTokenData.FindValue(SubscriptionTokenKeys.SubscriptionIdKey, (string)null),
                   accessTokenSubscriptionData.FindValue("id", (string)null));
    }
}
