/*
 * Builds the management-portal link that opens credit allocation for a subscription's team groups.
 * It adds an EU subdomain for EU subscriptions and picks the top-level domain from the stage
 * setting.
 */
using System;
using System.Globalization;

namespace Zaldaren.Configuration;

internal class CreditAllocationUrlBuilder(IIdentification identification,
    INetworkEnvironmentSettingsSource networkEnvironmentSettings) : ICreditAllocationUrlBuilder
{
    private const string SentFrom = "storyline_out_of_credits_dialog";

    private const string UrlFormat =
            "https://manage.{0}zaldaren.{1}/subscriptions/{2}/team/groups?creditAllocation=open&sent_from=" + SentFrom;

    private const string EuRegionSubDomain = "eu.";

    private readonly IIdentification identification = identification;
    private readonly INetworkEnvironmentSettingsSource networkEnvironmentSettings = networkEnvironmentSettings;

    public string Build()
    {
        var euInClusterSubdomain = IsEuSubscription(identification.SubscriptionRegion) ? EuRegionSubDomain : String.Empty;
        var tld = networkEnvironmentSettings.UseStage ? "zone": "com";
        return string.Format(CultureInfo.InvariantCulture, UrlFormat, euInClusterSubdomain, tld, identification.SubscriptionId);
    }

    private static bool IsEuSubscription(string subscriptionRegion)
    {
        // The match ignores case, so "eu" also counts, while any other region, including an empty
        // one, gets no subdomain.
        return subscriptionRegion.Equals("EU", StringComparison.OrdinalIgnoreCase);
    }
}
