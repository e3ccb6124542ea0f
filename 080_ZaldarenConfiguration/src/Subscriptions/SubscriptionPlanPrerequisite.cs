namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// <see cref="IFeaturePrerequisite{TMut}"/> implementation that specifies a <see cref="SubscriptionFeaturePlan"/> must be met.
/// </summary>
internal sealed class SubscriptionPlanPrerequisite : IFeaturePrerequisite<Dynamic>
{
    /// <summary>
    /// The <see cref="ISubscriptionFeature"/>.
    /// </summary>
    private readonly ISubscriptionFeature subscriptionFeature;

    /// <summary>
    /// The permitted <see cref="SubscriptionFeaturePlan"/>.
    /// </summary>
    private readonly SubscriptionFeaturePlan plan;

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionPlanPrerequisite"/> class.
    /// </summary>
    /// <param name="subscriptionFeature">The <see cref="ISubscriptionFeature"/>.</param>
    /// <param name="plan">The valid <see cref="SubscriptionFeaturePlan"/> required for validation.</param>
    public SubscriptionPlanPrerequisite(ISubscriptionFeature subscriptionFeature, SubscriptionFeaturePlan plan)
    {
        // IsMet requires an exact match with the feature's current plan. It is not a flags test,
        // so a combined plan value only matches a feature whose plan is that same combination.
        this.subscriptionFeature = subscriptionFeature;
        this.plan = plan;
    }

    /// <inheritdoc />
    public bool IsMet(IFeaturePrerequisiteCriteria criteria) => this.plan == this.subscriptionFeature.Plan;

    /// <inheritdoc />
    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria) =>
        $"Subscription plan '{this.plan}' is allowed ({this.IsMet(criteria).ToString().ToLower()})";
}
