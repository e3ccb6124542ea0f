/*
 * Static-mutability flag whose defaultValue is inverted into the base OffByDefault, so a
 * defaultValue of true gives OffByDefault false; it needs an application restart unless told
 * otherwise.
 */
namespace Zaldaren.Configuration.Internal
{
    internal sealed class FeatureFlag : FeatureFlagBase<Static>
    {
        public FeatureFlag(string name, string description = null, bool defaultValue = true, bool canEnableRemotely = false, bool allowBuildInconsistency = false, bool forceOnIfNotNetFramework = false, bool requiresApplicationRestart = true)
            : base(name, requiresApplicationRestart, description, !defaultValue, canEnableRemotely, allowBuildInconsistency, forceOnIfNotNetFramework)
        {
        }
    }
}
