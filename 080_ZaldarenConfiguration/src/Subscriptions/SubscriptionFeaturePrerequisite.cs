namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// <see cref="IFeaturePrerequisite{TMut}"/> implementation that specifies a <see cref="ISubscriptionFeature"/> must be met.
/// </summary>
internal sealed class SubscriptionFeaturePrerequisite : IFeaturePrerequisite<Dynamic>
{
    /// <summary>
    /// The <see cref="ISubscriptionFeature"/>.
    /// </summary>
    private readonly ISubscriptionFeature feature;

    /// <summary>
    /// The valid <see cref="SubscriptionFeatureStatus"/> required for validation.
    /// </summary>
    private readonly SubscriptionFeatureStatus validStatuses;

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionFeaturePrerequisite"/> class.
    /// </summary>
    /// <param name="feature">The <see cref="ISubscriptionFeature"/>.</param>
    /// <param name="validStatuses">The valid <see cref="SubscriptionFeatureStatus"/> required for validation.</param>
    public SubscriptionFeaturePrerequisite(ISubscriptionFeature feature, SubscriptionFeatureStatus validStatuses)
    {
        // The statuses are treated as flags. Pass every acceptable status combined, not just one
        // of them.
        this.feature = feature;
        // IsMet holds when the feature's status bits are a subset of these bits. For example, if
        // Status is Enabled and validStatuses is Enabled|Trial, the result is met. If Status is
        // zero, the result is always met.
        this.validStatuses = validStatuses;
    }

    /// <inheritdoc />
    public bool IsMet(IFeaturePrerequisiteCriteria criteria) =>
        (this.feature.Status & this.validStatuses) == this.feature.Status;

    /// <inheritdoc />
    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria) =>
        $"Subscription feature '{this.feature.Name}' enabled ({this.IsMet(criteria).ToString().ToLower()})";
}
