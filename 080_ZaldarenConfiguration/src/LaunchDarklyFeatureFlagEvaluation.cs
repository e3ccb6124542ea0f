// ReSharper disable once CheckNamespace
namespace Zaldaren.Configuration;

/// <summary>
/// Contains information about the result of evaluating a feature flag
/// with LaunchDarkly.
/// </summary>
/// <param name="Value">The value received from LaunchDarkly.</param>
/// <param name="ClientGeneration">The generation ID of the client that was used in the evaluation.</param>
public readonly record struct LaunchDarklyFeatureFlagEvaluation(
    bool? Value,
    long? ClientGeneration);
