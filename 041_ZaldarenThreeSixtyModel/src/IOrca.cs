using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides interactions between Client Applications and BOSS/Orca
  /// </summary>
  public interface IOrca
  {
    /// <summary>
    /// Get a list of string tokens which represent Subscription Permissions - used to help determine if the user is allowed to accessed particular service content.
    /// </summary>
    /// <param name="subscriptionId">The subscription id</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>The list of permissions</returns>
    Task<string[]> GetSubscriptionPermissionsAsync(string subscriptionId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Get the subscription metadata
    /// </summary>
    /// <param name="subscriptionId">The subscription id</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>The subscription metadata</returns>
    Task<SubscriptionMetadata> GetSubscriptionMetadataAsync(string subscriptionId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Get AI Assistant Feature status
    /// </summary>
    /// <param name="subscriptionId">The subscription id</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>The feature status</returns>
    [System.Obsolete("GetAiAssistantFeatureStatusAsync is deprecated, please use GetSubscriptionMetadataAsync instead.", error: true)]
    Task<RemoteFeatureStatus> GetAiAssistantFeatureStatusAsync(string subscriptionId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Get feature statuses
    /// </summary>
    /// <param name="subscriptionId">The subscription id</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>The feature statuses - feature id to status dictionary</returns>
    [System.Obsolete("GetFeatureStatusesAsync is deprecated, please use GetSubscriptionMetadataAsync instead.", error: true)]
    Task<Dictionary<string, SubscriptionFeatureStatus>> GetFeatureStatusesAsync(string subscriptionId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets the feature statuses for a subscription.
    /// </summary>
    /// <param name="subscriptionId">The subscription id.</param>
    /// <param name="cancellationToken">The cancellation token</param>
    /// <returns>Tuple of status and plan for each feature for a subscription.</returns>
    [System.Obsolete("GetSubscriptionFeaturesAsync is deprecated, please use GetSubscriptionMetadataAsync instead.", error: true)]
    Task<Dictionary<string, (SubscriptionFeatureStatus Status, SubscriptionFeaturePlan SubscriptionFeaturePlan)>> GetSubscriptionFeaturesAsync(string subscriptionId, CancellationToken cancellationToken = default);
  }
}
