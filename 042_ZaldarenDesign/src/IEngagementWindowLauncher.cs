using Zaldaren.Configuration.Subscriptions;
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.Design;

public interface IEngagementWindowLauncher
{
    #region methods
    /// <summary>
    /// Takes a single subscription feature. The return value is a bool, so callers can branch on
    /// the result.
    /// </summary>
    bool ShowWindowIfFeatureUnavailable(ISubscriptionFeature feature);

    /// <summary>
    /// Shows a single window that covers the whole set of engagement actions.
    /// </summary>
    void ShowWindow(IEnumerable<EngagementAction> engagementActions);

    /// <summary>
    /// Returns true if a status should result in an engagement window opening.
    /// This method may be used to limit engagement windows so that one doesn't
    /// open for every permission query.
    /// </summary>
    bool StatusTriggersEngagement(SubscriptionFeatureStatus status);
    #endregion
}
