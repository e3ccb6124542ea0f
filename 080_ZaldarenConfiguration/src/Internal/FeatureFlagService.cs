/*
 * Resolves feature flag values by layering a local registry, an early-access registry, shared labs
 * state, LaunchDarkly, remote enablement, app config and a channel default, and caches each
 * result. IsEnabled evaluates under the read lock. It stamps each stored entry with the project
 * epoch and the LaunchDarkly client generation, so stale entries are caught on read. Setters and
 * event handlers take the write lock to evict entries, then raise FlagsChanged after releasing it.
 * GetSource follows the same layering only to report where a value came from, and Dispose removes
 * the subscriptions made in the constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Zaldaren.Configuration.Subscriptions;
using JetBrains.Annotations;
using Serilog;

namespace Zaldaren.Configuration.Internal;

internal sealed class FeatureFlagService : IFeatureFlagService, IDisposable
{
    private readonly ISubscriptionChannelInformation channelInformation;
    private readonly ILocalFeatureFlagRegistry localFeatureFlagRegistry;
    private readonly IRemoteFeatureFlagRegistry remoteFeatureFlagRegistry;
    private readonly IEarlyAccessFeatureFlagRegistry earlyAccessFeatureFlagRegistry;
    private readonly ISharedLabsRegistry sharedLabsRegistry;
    private readonly ILaunchDarklyFeatureFlagRegistry launchDarklyFeatureFlagRegistry;

    private readonly IConfigurationManager configurationManager;
    /// <summary>
    /// IsEnabled adds entries while holding only the read lock, so several threads may write here
    /// at once, which is why a concurrent dictionary is used. The write lock only keeps evictions
    /// from interleaving with evaluations.
    /// </summary>
    private readonly ConcurrentDictionary<IFeatureFlag<IMutability>, FeatureFlagCacheEntry> featureFlagCache = new();
    /// <summary>
    /// Created with the default no-recursion policy, so code holding the write lock must not call
    /// IsEnabled, which enters the read lock. This is why logging and FlagsChanged come after
    /// ExitWriteLock.
    /// </summary>
    private readonly ReaderWriterLockSlim cacheLock = new();
    private readonly IProjectScopeCoordinator projectScopeCoordinator;
    private readonly ILogger logger;

    public event EventHandler FlagsChanged;

    public FeatureFlagService(ISubscriptionChannelInformation channelInformation,
                              ILocalFeatureFlagRegistry localFeatureFlagRegistry,
                              IRemoteFeatureFlagRegistry remoteFeatureFlagRegistry,
                              IEarlyAccessFeatureFlagRegistry earlyAccessFeatureFlagRegistry,
                              ISharedLabsRegistry sharedLabsRegistry,
                              ILaunchDarklyFeatureFlagRegistry launchDarklyFeatureFlagRegistry,
                              IConfigurationManager configurationManager,
                              IProjectScopeCoordinator projectScopeCoordinator,
                              ILogger logger)
    {
        this.channelInformation = channelInformation;
        this.localFeatureFlagRegistry = localFeatureFlagRegistry;
        this.remoteFeatureFlagRegistry = remoteFeatureFlagRegistry;
        this.earlyAccessFeatureFlagRegistry = earlyAccessFeatureFlagRegistry;
        this.sharedLabsRegistry = sharedLabsRegistry;
        this.launchDarklyFeatureFlagRegistry = launchDarklyFeatureFlagRegistry;
        this.configurationManager = configurationManager;
        this.projectScopeCoordinator = projectScopeCoordinator;
        this.logger = logger;

        projectScopeCoordinator.ProjectEpochChanged += OnProjectEpochChanged;
        launchDarklyFeatureFlagRegistry.FlagsChanged += OnLaunchDarklyFlagsChanged;
        sharedLabsRegistry.StateChanged += OnSharedLabsStateChanged;
        // Cleanup runs before the logging below makes the first evaluations that read the
        // early-access registry.
        EarlyAccessRegistryCleanup();

        // Each logged flag goes through IsEnabled, so this startup log also fills the cache.
        logger.Information(
            "Feature Flags: {@FeatureFlags}",
            Features.Flags.Where(ShouldLogFeatureFlag)
                    .Select(flag => $"{flag.FlagName} ({IsEnabled(flag)}: {GetSource(flag)})"));
    }

    public void Dispose()
    {
        sharedLabsRegistry.StateChanged -= OnSharedLabsStateChanged;
        projectScopeCoordinator.ProjectEpochChanged -= OnProjectEpochChanged;
        launchDarklyFeatureFlagRegistry.FlagsChanged -= OnLaunchDarklyFlagsChanged;
        cacheLock.Dispose();
    }

    /// <summary>
    /// Only raises FlagsChanged without evicting anything; project-scoped entries expire through
    /// the epoch comparison in IsEnabled.
    /// </summary>
    private void OnProjectEpochChanged(object sender, EventArgs e) { FlagsChanged?.Invoke(this, EventArgs.Empty); }

    private void OnLaunchDarklyFlagsChanged(object sender, EventArgs e) { FlushFeatureCache(); }

    /// <summary>
    /// This method should only be used for reporting purposes
    /// </summary>
    public FeatureFlagSource GetSource(IFeatureFlag<IMutability> featureFlag)
    {
        // For shared labs flags, a LaunchDarkly false is reported first, then a local registry
        // override, and otherwise the labs state, matching the ISharedLabsFeatureFlag arm of
        // IsEnabled.
        if (featureFlag is ISharedLabsFeatureFlag)
        {
            return launchDarklyFeatureFlagRegistry.Evaluate(featureFlag).Value is false
                       ? FeatureFlagSource.LaunchDarkly
                       : localFeatureFlagRegistry.GetValue(featureFlag.FlagName) is null
                           ? FeatureFlagSource.SharedLabs
                           : FeatureFlagSource.FeatureFlagsRegistry;
        }

        // For early-access flags, a LaunchDarkly false is reported first, then a stored
        // early-access value, then any non-null LaunchDarkly value, and otherwise the default.
        if (Features.IsEarlyAccessFeatureFlag(featureFlag))
        {
            var launchDarklyValue = launchDarklyFeatureFlagRegistry.Evaluate(featureFlag).Value;
            return launchDarklyValue is false
                       ? FeatureFlagSource.LaunchDarkly
                       : earlyAccessFeatureFlagRegistry?.GetValue(featureFlag.FlagName) is not null
                           ? FeatureFlagSource.EarlyAccessRegistry
                           : launchDarklyValue is not null
                               ? FeatureFlagSource.LaunchDarkly
                               : FeatureFlagSource.DefaultValue;
        }

        // For other flags the first non-null source wins: local registry, LaunchDarkly, remote
        // (only when the flag allows it and it is enabled remotely), app config, then the default.
        return localFeatureFlagRegistry.GetValue(featureFlag.FlagName) is not null
                   ? FeatureFlagSource.FeatureFlagsRegistry
                   : launchDarklyFeatureFlagRegistry.Evaluate(featureFlag).Value is not null
                       ? FeatureFlagSource.LaunchDarkly
                       : CanEnableRemotely(featureFlag) && remoteFeatureFlagRegistry.IsEnabledRemotely(featureFlag.FlagName)
                           ? FeatureFlagSource.Remote
                           : GetAppConfigValue(featureFlag.FlagName) is not null
                               ? FeatureFlagSource.AppConfig
                               : FeatureFlagSource.DefaultValue;
    }

    /// <summary>
    /// A null LaunchDarkly value counts as not enabled here, while IsLaunchDarklyDisabled treats
    /// null as not disabled, so an unknown flag is neither.
    /// </summary>
    public bool IsLaunchDarklyEnabled(IFeatureFlag<IMutability> featureFlag)
    {
        cacheLock.EnterReadLock();

        try
        {
            var launchDarklyEvaluation = launchDarklyFeatureFlagRegistry.Evaluate(featureFlag);
            return launchDarklyEvaluation.Value ?? false;
        }
        finally
        {
            cacheLock.ExitReadLock();
        }
    }

    public bool IsLaunchDarklyDisabled(IFeatureFlag<IMutability> featureFlag)
    {
        cacheLock.EnterReadLock();

        try
        {
            var launchDarklyEvaluation = launchDarklyFeatureFlagRegistry.Evaluate(featureFlag);
            return launchDarklyEvaluation.Value is false;
        }
        finally
        {
            cacheLock.ExitReadLock();
        }
    }

    public bool IsEnabled(IFeatureFlag<IMutability> featureFlag)
    {
        cacheLock.EnterReadLock();

        try
        {
            // Read before the lookup so that a new entry is stamped with the epoch this evaluation
            // ran under.
            var projectEpoch = projectScopeCoordinator.ProjectEpoch;
            if (featureFlagCache.TryGetValue(featureFlag, out var cacheEntry))
            {
                // Only dynamic flags with project scope depend on the epoch; for every other flag
                // this check passes.
                var cacheHasNotInvalidated = featureFlag is not IDynamicFeatureFlag { SnapshotScope: SnapshotScope.Project } ||
                                             cacheEntry.ProjectEpoch == projectEpoch;
                // An entry stored without a generation never fails this check; one with a
                // generation expires once the registry's ClientGeneration moves on.
                var launchDarklyHasNotInvalidated = cacheEntry.LaunchDarklyClientGeneration is not { } generation ||
                                                    generation == launchDarklyFeatureFlagRegistry.ClientGeneration;

                if (cacheHasNotInvalidated && launchDarklyHasNotInvalidated)
                {
                    return cacheEntry.Value;
                }
            }

            // Evaluated once and reused by every branch below and by CanCache.
            var launchDarklyEvaluation = launchDarklyFeatureFlagRegistry.Evaluate(featureFlag);
            // Shared labs flags are disabled only by an explicit LaunchDarkly false, and are
            // otherwise decided by a local override, else the labs state. Early-access flags need
            // both LaunchDarkly and the early-access registry to be exactly true. For other flags
            // the remote step yields only true or null, so a flag not enabled remotely falls
            // through to app config. With nothing set and OffByDefault false, the result is true
            // on the local channel and false on any other channel.
            var enabled = featureFlag switch
            {
                ISharedLabsFeatureFlag sharedLabsFeatureFlag => launchDarklyEvaluation.Value != false &&
                                                                (localFeatureFlagRegistry.GetValue(featureFlag.FlagName) ??
                                                                 IsSharedLabsEnabled(sharedLabsFeatureFlag)),
                _ when Features.IsEarlyAccessFeatureFlag(featureFlag) => launchDarklyEvaluation.Value is true &&
                                                                         earlyAccessFeatureFlagRegistry?.GetValue(featureFlag.FlagName) is true,
                _ => localFeatureFlagRegistry.GetValue(featureFlag.FlagName) ??
                     launchDarklyEvaluation.Value ??
                     (CanEnableRemotely(featureFlag) && remoteFeatureFlagRegistry.IsEnabledRemotely(featureFlag.FlagName) ? true : (bool?)null) ??
                     GetAppConfigValue(featureFlag.FlagName) ??
                     DefaultValue && !featureFlag.OffByDefault
            };

            // A LaunchDarkly-backed result from an older client generation is still returned but
            // is not stored.
            if (CanCache(featureFlag, launchDarklyEvaluation))
            {
                featureFlagCache[featureFlag] = new FeatureFlagCacheEntry(enabled, projectEpoch, launchDarklyEvaluation.ClientGeneration);
            }

            return enabled;
        }
        finally
        {
            cacheLock.ExitReadLock();
        }
    }

    public void SetEnabled([InstantHandle] IEnumerable<(IFeatureFlag<IMutability> featureFlag, bool enabled)> featureFlagEnablements,
                           bool isInEarlyAccess = false)
    {
        // The whole batch is evicted and written under one write lock, and listeners get a single
        // FlagsChanged afterwards.
        cacheLock.EnterWriteLock();

        try
        {
            // The entry is removed before the registry write so the next IsEnabled call
            // re-evaluates, and isInEarlyAccess picks which registry receives the value.
            foreach ((var featureFlag, var enabled) in featureFlagEnablements)
            {
                featureFlagCache.TryRemove(featureFlag, out _);
                (isInEarlyAccess ? earlyAccessFeatureFlagRegistry : localFeatureFlagRegistry).SetValue(featureFlag.FlagName, enabled);
            }
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }

        FlagsChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Single-flag form of the batch overload; unlike the batch, it accepts a null value and passes
    /// it to the registry.
    /// </summary>
    public void SetEnabled(IFeatureFlag<IMutability> featureFlag, bool? enabled, bool isInEarlyAccess = false)
    {
        cacheLock.EnterWriteLock();

        try
        {
            featureFlagCache.TryRemove(featureFlag, out _);
            (isInEarlyAccess ? earlyAccessFeatureFlagRegistry : localFeatureFlagRegistry).SetValue(featureFlag.FlagName, enabled);
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }

        FlagsChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// For an ordinary flag this equals the last two steps of IsEnabled: the app config value if it
    /// parses, else true only on the local channel for flags that are not off by default.
    /// </summary>
    public bool GetDefaultValue(IFeatureFlag<IMutability> featureFlag)
    {
        var appConfigValue = GetAppConfigValue(featureFlag.FlagName);
        return appConfigValue ?? DefaultValue && !featureFlag.OffByDefault;
    }

    private void FlushFeatureCache()
    {
        // Outside a project scope, project-scoped entries are dropped as well. Inside one they
        // stay, since the epoch check in IsEnabled already guards them.
        var evictProjectScoped = !projectScopeCoordinator.IsInProjectScope;

        logger.Debug(
            "Clearing feature flag cache with project-scoped eviction {EvictProjectScoped}",
            evictProjectScoped);

        cacheLock.EnterWriteLock();

        try
        {
            // Only dynamic flags with Startup or Project scope are evicted. Other entries stay and
            // rely on the generation check in IsEnabled.
            foreach (var dynamicFeatureFlag in featureFlagCache.Keys.OfType<IDynamicFeatureFlag>())
            {
                if (dynamicFeatureFlag.SnapshotScope == SnapshotScope.Startup ||
                    (dynamicFeatureFlag.SnapshotScope == SnapshotScope.Project && evictProjectScoped))
                {
                    featureFlagCache.TryRemove(dynamicFeatureFlag, out _);
                }
            }
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }

        // Re-logs after the lock is released, because IsEnabled takes the read lock.
        logger.Information(
            "Feature Flags: {@FeatureFlags}",
            Features.Flags.Where(ShouldLogFeatureFlag)
                    .Select(flag => $"{flag.FlagName} ({IsEnabled(flag)}: {GetSource(flag)})"));

        FlagsChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Flags that require a restart read the startup labs state, and only when it belongs to the
    /// same user and stage as the current state, so a change made during the session stays hidden
    /// until restart.
    /// </summary>
    private bool IsSharedLabsEnabled(ISharedLabsFeatureFlag featureFlag)
    {
        var labsState = sharedLabsRegistry.CurrentState;

        if (!featureFlag.RequiresApplicationRestart)
        {
            return labsState.IsEnabled(featureFlag.LabsKey);
        }

        var startupLabsState = sharedLabsRegistry.StartupState;
        return startupLabsState.BelongsTo(labsState.UserId, labsState.IsStage) && startupLabsState.IsEnabled(featureFlag.LabsKey);
    }

    private void OnSharedLabsStateChanged(object sender, EventArgs e)
    {
        cacheLock.EnterWriteLock();

        try
        {
            // Every cached shared labs flag is evicted whatever its scope, since these values read
            // labs state that has just changed.
            foreach (var sharedLabsFlag in featureFlagCache.Keys.OfType<ISharedLabsFeatureFlag>())
            {
                featureFlagCache.TryRemove(sharedLabsFlag, out _);
            }
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }

        FlagsChanged?.Invoke(this, EventArgs.Empty);
    }

    private bool CanCache(IFeatureFlag<IMutability> featureFlag, LaunchDarklyFeatureFlagEvaluation launchDarklyEvaluation)
    {
        // A flag with no LaunchDarkly name can always be cached.
        if (featureFlag is not IDynamicFeatureFlag dynamicFeatureFlag || string.IsNullOrEmpty(dynamicFeatureFlag.LaunchDarklyFlagName))
        {
            return true;
        }

        // We can only cache LaunchDarkly-backed evaluations if they are consistent with the flags at the current client generation
        if (launchDarklyEvaluation.ClientGeneration is { } generation)
        {
            return generation == launchDarklyFeatureFlagRegistry.ClientGeneration;
        }

        return false;
    }

    /// <summary>
    /// True only on the channel named local, compared case-insensitively.
    /// </summary>
    private bool DefaultValue => string.Equals(channelInformation.ChannelId, "local", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// bool.TryParse accepts true or false in any case; a missing value or any other text gives
    /// null, so the IsEnabled chain moves on.
    /// </summary>
    private bool? GetAppConfigValue(string flagName) =>
        bool.TryParse(configurationManager.GetValue(flagName), out var appConfigValue)
            ? appConfigValue
            : null;

    private static bool CanEnableRemotely(IFeatureFlag<IMutability> featureFlag) => featureFlag.CanEnableRemotely;

    private bool ShouldLogFeatureFlag(IFeatureFlag<IMutability> flag)
    {
        if (IsEnabled(flag))
        {
            return true;
        }

        // On these channels every flag is logged, even one that is disabled by default.
        if (new[] { "local", "dev", "canary" }.Any(channel => channelInformation.ChannelId.Equals(channel, StringComparison.OrdinalIgnoreCase)))
        {
            return true;
        }

        // On other channels a disabled flag is logged only when a source other than the default
        // decided its value; an unlisted source throws.
        switch (GetSource(flag))
        {
            case FeatureFlagSource.AppConfig:
            case FeatureFlagSource.FeatureFlagsRegistry:
            case FeatureFlagSource.Remote:
            case FeatureFlagSource.LaunchDarkly:
            case FeatureFlagSource.EarlyAccessRegistry:
            case FeatureFlagSource.SharedLabs:
                return true;
            case FeatureFlagSource.DefaultValue:
                return false;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    private void EarlyAccessRegistryCleanup() { earlyAccessFeatureFlagRegistry.Cleanup(); }

    /// <summary>
    /// Value is the evaluated result, and ProjectEpoch and LaunchDarklyClientGeneration are the
    /// stamps IsEnabled compares to decide whether the entry is still current.
    /// </summary>
    private readonly record struct FeatureFlagCacheEntry(bool Value, long ProjectEpoch, long? LaunchDarklyClientGeneration);
}
