namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Represents a flag that can potentially change its value at runtime.
/// </summary>
internal class DynamicFeatureFlag : FeatureFlagBase<Dynamic>, IDynamicFeatureFlag
{
    /// <summary>
    /// Gets the name of the flag in LaunchDarkly.
    /// </summary>
    public string? LaunchDarklyFlagName { get; }

    /// <inheritdoc />
    public SnapshotScope SnapshotScope { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicFeatureFlag" /> class.
    /// </summary>
    /// <param name="flagName">
    /// The flag name.
    /// </param>
    /// <param name="snapshotScope">
    /// The snapshot Scope.
    /// </param>
    /// <param name="flagDescription">
    /// The flag description.
    /// </param>
    /// <param name="forceOnIfNotNetFramework">
    /// A value indicating whether to force the flag to be on if we are not running on .NET Framework.
    /// </param>
    /// <param name="allowBuildInconsistency">
    /// A value indicating whether the flag is safe to be enabled in all build configurations.
    /// </param>
    /// <param name="launchDarklyFlagName">
    /// Stores the name of the flag in LaunchDarkly.
    /// </param>
    /// <param name="requiresApplicationRestart">
    /// A value indicating whether the flag's value <b>should</b> be initialized at startup.
    /// When set to <see langword="true" />, calls to <see cref="IFeatureFlag{TMut}.Value" /> should
    /// not result in a deadlock, even if the application has encountered an exception during startup.
    /// </param>
    public DynamicFeatureFlag(
        string name,
        SnapshotScope snapshotScope = SnapshotScope.None,
        string? description = null,
        bool defaultValue = false,
        bool forceOnIfNotNetFramework = false,
        string? launchDarklyFlagName = null,
        bool requiresApplicationRestart = false,
        bool checkOnlyWhenInternal = false)
        : base(
            name,
            requiresApplicationRestart,
            description,
            offByDefault: !defaultValue,
            forceOnIfNotNetFramework: forceOnIfNotNetFramework)
    {
        // A null LaunchDarkly name is kept as null. It is not defaulted to flagName here.
        this.LaunchDarklyFlagName = launchDarklyFlagName;
        this.SnapshotScope = snapshotScope;
        this.CheckOnlyWhenInternal = checkOnlyWhenInternal;
    }

    /// <summary>
    /// Set on flags whose LaunchDarkly value is meant for internal users only.
    /// </summary>
    public bool CheckOnlyWhenInternal { get; }
}
