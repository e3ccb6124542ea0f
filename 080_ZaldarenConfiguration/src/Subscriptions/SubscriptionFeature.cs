namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// A feature of the user's subscription. Until the subscription's metadata for it is known, it
/// reads as prohibited with no plan.
/// </summary>
internal sealed class SubscriptionFeature : ISubscriptionFeature
{
    public SubscriptionFeature(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public SubscriptionFeatureMetadata Metadata { get; internal set; } = SubscriptionFeatureMetadata.Empty;

    public SubscriptionFeatureStatus Status => Metadata.FeatureStatus;

    public SubscriptionFeaturePlan Plan => Metadata.FeaturePlan;

    public SubscriptionFeatureBillingModel BillingModel => Metadata.BillingModel;
}
