/*
 * Contract for reading subscription and per-feature metadata and for checking a named subscription
 * permission.
 */
namespace Zaldaren.Configuration.Subscriptions
{
  public interface ISubscriptionFeatureService
  {
    SubscriptionMetadata GetSubscriptionMetadata();
    SubscriptionFeatureMetadata GetSubscriptionFeatureMetadata(string subscriptionFeatureName);
    bool HasPermission(SubscriptionPermissionName subscriptionPermissionName);
  }
}
