namespace Zaldaren.Configuration.Internal
{
    /// <summary>
    /// Flag with static mutability; unlike the base, the restart requirement defaults to true here.
    /// </summary>
    internal sealed class FeatureFlag : FeatureFlagBase<Static>
    {
        public FeatureFlag(string flagName, string flagDescription = null, bool offByDefault = false, bool canEnableRemotely = false, bool allowBuildInconsistency = false, bool forceOnIfNotNetFramework = false, bool requiresApplicationRestart = true)
            : base(flagName, requiresApplicationRestart, flagDescription, offByDefault, canEnableRemotely, allowBuildInconsistency, forceOnIfNotNetFramework)
        {
        }
    }
}
