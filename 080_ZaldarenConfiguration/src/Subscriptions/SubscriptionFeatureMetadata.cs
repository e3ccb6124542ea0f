using MessagePack;
using System;

namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// Metadata pertaining to a subscription feature.
/// </summary>
[MessagePackObject(true)]
public sealed record SubscriptionFeatureMetadata
{
    /// <summary>
    /// Mirrors FeatureStatus.Prohibited so that Empty reads as prohibited through both the string
    /// status and the typed status. SubscriptionStatus is left unset by Empty, so it stays null
    /// there, unlike Plan, which is set to an empty string. Empty builds a new instance on every
    /// access, so callers never share or see each other's copy.
    /// </summary>
    private const string DefaultStatus = "prohibited";

    /// <summary>
    /// Gets an <see cref="SubscriptionFeatureMetadata"/> that is the logical equivalent of a "missing" value.
    /// </summary>
    public static SubscriptionFeatureMetadata Empty => new SubscriptionFeatureMetadata
    {
        Status = DefaultStatus,
        FeatureStatus = SubscriptionFeatureStatus.Prohibited,
        Plan = string.Empty,
        FeaturePlan = SubscriptionFeaturePlan.None,
        BillingModel = SubscriptionFeatureBillingModel.None,
        TermStart = default,
        TermEnd = default
    };

    /// <summary>
    /// Gets the status.
    /// </summary>
    public string Status { get; init; }

    /// <summary>
    /// Gets the status of the subscription this feature is attached to.
    /// </summary>
    public string SubscriptionStatus { get; init; }

    /// <summary>
    /// Gets the status of the subscription feature.
    /// </summary>
    public SubscriptionFeatureStatus FeatureStatus { get; init; }

    /// <summary>
    /// Gets the plan name associated with the subscription this feature is attached to.
    /// </summary>
    public string Plan { get; init; }

    /// <summary>
    /// Gets the plan associated with the subscription feature.
    /// </summary>
    public SubscriptionFeaturePlan FeaturePlan { get; init; }

    /// <summary>
    /// Gets the start of the subscription feature's term.
    /// </summary>
    public DateTime TermStart { get; init; }

    /// <summary>
    /// Gets the end of the subscription feature's term.
    /// </summary>
    public DateTime TermEnd { get; init; }

    /// <summary>
    /// Gets the subscription feature's term's billing model.
    /// </summary>
    public SubscriptionFeatureBillingModel BillingModel { get; init; }
}
