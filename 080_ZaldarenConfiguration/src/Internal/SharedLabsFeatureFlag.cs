/*
 * A dynamic feature flag that also carries a labs key, which LaunchDarklyIdentity.WithSharedLabs
 * collects when the shared labs state has that key enabled.
 */
#nullable enable
namespace Zaldaren.Configuration.Internal;

internal sealed class SharedLabsFeatureFlag : DynamicFeatureFlag, ISharedLabsFeatureFlag
{
    public SharedLabsFeatureFlag(
        string flagName,
        string labsKey,
        string? flagDescription = null,
        bool defaultValue = false,
        string? killSwitchLaunchDarklyFlagName = null,
        bool requiresApplicationRestart = false)
        : base(
            flagName,
            SnapshotScope.None,
            flagDescription,
            defaultValue,
            false,
            killSwitchLaunchDarklyFlagName,
            requiresApplicationRestart)
    {
        LabsKey = labsKey;
    }

    /// <summary>
    /// Matched against SharedLabsState.IsEnabled and reported as a LaunchDarkly opt-in.
    /// </summary>
    public string LabsKey { get; }
}
