namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// Represents an implementation of the <see cref="ISubscriptionFeatureService"/> that provides no subscription
/// information
/// </summary>
public class EmptySubscriptionFeatureService : ISubscriptionFeatureService
{
    /// <inheritdoc/>
    public SubscriptionMetadata? GetSubscriptionMetadata() => null;

    /// <inheritdoc/>
    public SubscriptionFeatureMetadata? GetSubscriptionFeatureMetadata(string subscriptionFeatureName) => null;

    /// <inheritdoc/>
    public bool HasPermission(SubscriptionPermissionName subscriptionPermissionName) => false;
}
