using MessagePack;
using System;
using System.Collections.Generic;

namespace Zaldaren.Configuration.Subscriptions;

/// <summary>
/// Metadata pertaining to a subscription.
/// </summary>
[MessagePackObject(true)]
public record SubscriptionMetadata
{
    /// <summary>
    /// Gets an <see cref="SubscriptionMetadata"/> that is the logical equivalent of a "missing" value.
    /// </summary>
    public static SubscriptionMetadata Empty => new SubscriptionMetadata
    {
        Plan = string.Empty,
        TermStart = default,
        TermEnd = default,
        Features = new Dictionary<string, SubscriptionFeatureMetadata>()
    };

    /// <summary>
    /// Gets the plan.
    /// </summary>
    public string? Plan { get; init; }

    /// <summary>
    /// Gets the term start date.
    /// </summary>
    public DateTime TermStart { get; init; }

    /// <summary>
    /// Gets the term end date.
    /// </summary>
    public DateTime TermEnd { get; init; }

    /// <summary>
    /// Gets the subscription features.
    /// </summary>
    public IDictionary<string, SubscriptionFeatureMetadata> Features { get; init; }
}
