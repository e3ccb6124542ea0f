/*
 * Holds a flag's fixed settings and decides whether it is met by asking the supplied criteria
 * whether the flag is enabled.
 */
namespace Zaldaren.Configuration.Internal
{
    internal abstract class FeatureFlagBase<TMut> : IFeatureFlag<TMut>
        where TMut : IMutability
    {
        public string FlagName { get; }

        public string FlagDescription { get; }

        public bool OffByDefault { get; }

        public bool CanEnableRemotely { get; }

        public bool AllowBuildInconsistency { get; }

        public bool ForceOnIfNotNetFramework { get; }

        public bool RequiresApplicationRestart { get; }

        protected FeatureFlagBase(string flagName, bool requiresApplicationRestart, string flagDescription = null, bool offByDefault = false, bool canEnableRemotely = false, bool allowBuildInconsistency = false, bool forceOnIfNotNetFramework = false)
        {
            FlagName = flagName;
            // A null description is stored as empty, so readers never see null.
            FlagDescription = flagDescription ?? string.Empty;
            OffByDefault = offByDefault;
            CanEnableRemotely = canEnableRemotely;
            AllowBuildInconsistency = allowBuildInconsistency;
            ForceOnIfNotNetFramework = forceOnIfNotNetFramework;
            RequiresApplicationRestart = requiresApplicationRestart;
        }

        /// <summary>
        /// The result depends wholly on the criteria; the flag holds no enabled state of its own.
        /// </summary>
        public bool IsMet(IFeaturePrerequisiteCriteria criteria) { return criteria.FeatureFlagEnabled((IFeatureFlag<IMutability>)this); }

        /// <summary>
        /// Lowercases the bool text, so a flag named X that is enabled gives "Feature flag 'X'
        /// enabled (true)".
        /// </summary>
        public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria) { return $"Feature flag '{FlagName}' enabled ({IsMet(criteria).ToString().ToLower()})"; }
    }

}
