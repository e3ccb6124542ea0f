/*
 * Read-only view of one subscription feature: its name, metadata, status, plan and billing model.
 */
namespace Zaldaren.Configuration.Subscriptions
{
  public interface ISubscriptionFeature
  {
    string Name { get; }
    SubscriptionFeatureMetadata Metadata { get; }
    SubscriptionFeatureStatus Status { get; }
    SubscriptionFeaturePlan Plan { get; }
    SubscriptionFeatureBillingModel BillingModel { get; }
  }
}
