/*
 * Exposes the static EngagementWindow operations through the IEngagementWindowLauncher interface.
 */
using System.Collections.Generic;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Engagement; 

/// <inheritdoc />
public sealed class EngagementWindowLauncher : IEngagementWindowLauncher
{
    /// <inheritdoc />
    public bool ShowWindowIfFeatureUnavailable(ISubscriptionFeature feature)
    {
        // The caller name is taken here, so frame 2 is whoever called the launcher rather than the
        // launcher itself.
        return EngagementWindow.ShowWindowIfFeatureUnavailable(feature, EngagementWindow.GetCallingClassName());
    }

    /// <inheritdoc />
    public void ShowWindow(IEnumerable<EngagementAction> engagementActions)
    {
        // No forced engagement is passed.
        EngagementWindow.ShowWindow(engagementActions);
    }

    /// <inheritdoc />
    public bool StatusTriggersEngagement(SubscriptionFeatureStatus status)
    {
        return EngagementWindow.StatusTriggersEngagement(status);
    }
}
