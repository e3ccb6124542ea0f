/*
 * Maps the region string in the access token's user_subscription data to a SubscriptionRegion by
 * an ordinal, case-sensitive prefix check. "us-1" gives US and "eu-1" gives EU, while "US-1", an
 * empty or missing region, or null data give Unknown.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal static class SubscriptionRegionParser
{
    public static SubscriptionRegion ParseRegionFromAccessTokenData(
        IDictionary<string, object> accessTokenUserSubscriptionData)
    {
        if (accessTokenUserSubscriptionData is null)
        {
            return SubscriptionRegion.Unknown;
        }

        var regionString = accessTokenUserSubscriptionData.FindValue("region", string.Empty);
        return regionString.StartsWith("us-", StringComparison.Ordinal)
            ? SubscriptionRegion.US
            : regionString.StartsWith("eu-", StringComparison.Ordinal)
                ? SubscriptionRegion.EU
                : SubscriptionRegion.Unknown;
    }
}
