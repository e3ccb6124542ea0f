/*
 * Supplies the channel, product name, internal-user status and flag values that feature
 * prerequisites are checked against. Flag values come from the flag service. In developer builds,
 * a flag that is off by default and evaluated false is also checked against per-channel lists of
 * enabled flags, which are loaded once and kept in a field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration.Subscriptions;
using JetBrains.Annotations;

namespace Zaldaren.Configuration.Internal;

internal sealed class FeaturePrerequisiteCriteria : IFeaturePrerequisiteCriteria
{
    private readonly IBuildConfiguration buildConfiguration;
    private readonly IProductInformationBase productInformationBase;
    private readonly IFeatureFlagService featureFlagService;
    private readonly ISubscriptionChannelInformation subscriptionChannelInformation;
    private readonly IIdentification identification;

    public string ChannelId => subscriptionChannelInformation.RawChannelId;
    public string InvariantProductName => productInformationBase.ProductEnumAsString;
    public bool IsUserInternal => identification.IsInternal;

    public FeaturePrerequisiteCriteria(IBuildConfiguration buildConfiguration,
                                       IProductInformationBase productInformationBase,
                                       IFeatureFlagService featureFlagService,
                                       ISubscriptionChannelInformation subscriptionChannelInformation,
                                       IIdentification identification)
    {
        this.buildConfiguration = buildConfiguration;
        this.productInformationBase = productInformationBase;
        this.featureFlagService = featureFlagService;
        this.subscriptionChannelInformation = subscriptionChannelInformation;
        this.identification = identification;
    }

    public bool FeatureFlagEnabled(IFeatureFlag<IMutability> featureFlag)
    {
        var isEnabled = featureFlagService.IsEnabled(featureFlag);

        // The check is skipped for flags that evaluated true, are not off by default or set
        // AllowBuildInconsistency.
        if (buildConfiguration.IsDeveloper &&
            isEnabled is false &&
            featureFlag.OffByDefault &&
            !featureFlag.AllowBuildInconsistency)
        {
            AssertPrerequisiteConsistencyForOffByDefaultFlag(featureFlag.FlagName, ["Canary", "Beta", "Stable"]);
        }

        return isEnabled;
    }

    private void AssertPrerequisiteConsistencyForOffByDefaultFlag(string flagName, IEnumerable<string> channels)
    {
        // Loaded on first use and reused by later calls on this instance.
        enabledFlagsByChannel ??= FeatureFlagLoader.LoadEnabledFeatureFlags();

        var errors = new List<string>();

        foreach (var channel in channels)
        {
            if (enabledFlagsByChannel.TryGetValue(channel, out var enabledFlagNames) && enabledFlagNames.Contains(flagName))
            {
                errors.Add(channel);
                // Removing the name from the loaded set means each flag is reported at most once
                // per channel for this instance.
                enabledFlagNames.Remove(flagName);
            }
        }

        if (errors.Count > 0)
        {
            // Debug.Fail is compiled only into DEBUG builds, so elsewhere this only fills the
            // list.
            System.Diagnostics.Debug.Fail(
                $"Feature flag '{flagName}' is off by default and evaluated to false, but is enabled for channel(s): {string.Join(", ", errors)}.");
        }
    }

    private IDictionary<string, ISet<string>> enabledFlagsByChannel;
}
