/*
 * Contract for evaluating boolean and variant flags through the LaunchDarkly SDK. It also covers
 * setting or clearing the session's user, subscription and region, identifying with a
 * SharedLabsState under a timeout and cancellation token, and applying network environment
 * settings. Tracked events can carry optional LdValue data, a metric value or both. Alongside the
 * FlagsChanged event, it exposes a ClientGeneration number.
 */
#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Json;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Zaldaren.Configuration;

public interface ILaunchDarklyFeatureFlagRegistry
{
  event EventHandler? FlagsChanged;
  long ClientGeneration { get; }

  LaunchDarklyFeatureFlagEvaluation Evaluate(IFeatureFlag<IMutability> flag);
  TValue GetVariantValue<TValue>(IVariantFeatureFlag<TValue> flag);
  Task UpdateSessionDataAsync(string? userId, string? subscriptionId, string? region);
  Task ClearSessionDataAsync();
  Task<bool> IdentifyWithSharedLabsAsync(SharedLabsState state, TimeSpan timeout, CancellationToken cancellationToken);
  Task UpdateNetworkSettingsAsync(INetworkEnvironment environment);
  void Track(string eventName);
  void Track(string eventName, LdValue? data);
  void Track(string eventName, double metricValue);
  void Track(string eventName, LdValue? data, double metricValue);
}
