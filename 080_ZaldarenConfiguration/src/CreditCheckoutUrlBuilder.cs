/*
 * Escapes the caller's subscription id into an add-AI-credits path. It then passes subdomain,
 * path, stage flag and EU flag to ApiUrlBuilder, which assembles the full link.
 */
using System;

namespace Zaldaren.Configuration;

/// <summary>
/// Builds the browser URL for AI Credits purchase through subscription management portal.
/// </summary>
internal sealed class CreditCheckoutUrlBuilder(
    IIdentification identification,
    INetworkEnvironmentSettingsSource networkEnvironmentSettings) : ICreditCheckoutUrlBuilder
{
    private const string Subdomain = "manage";

    private readonly IIdentification identification = identification;
    private readonly INetworkEnvironmentSettingsSource networkEnvironmentSettings = networkEnvironmentSettings;

    /// <summary>
    /// The id comes from the argument, but the EU decision still comes from identification's
    /// region.
    /// </summary>
    public string Build(string subscriptionId)
    {
        // Escaping stops characters such as / or ? in the id from changing the path, so "a/b"
        // becomes a%2Fb.
        string path = "/subscriptions/" + Uri.EscapeDataString(subscriptionId) + "/add-ai-credits";
        return ApiUrlBuilder.Build(Subdomain, path,
            networkEnvironmentSettings.UseStage,
            IsEuSubscription(identification.SubscriptionRegion));
    }

    private static bool IsEuSubscription(string subscriptionRegion)
    {
        // Case-insensitive, so "eu" and "Eu" also select the EU host.
        return subscriptionRegion.Equals("EU", StringComparison.OrdinalIgnoreCase);
    }
}
