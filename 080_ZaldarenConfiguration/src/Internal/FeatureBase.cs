/*
 * Models a feature as a name plus prerequisites that must all be met for it to be available. When
 * built from a flag, that flag goes first in the list and its name becomes the feature name. This
 * lets the flag be found again for its description and restart setting, and be left out when only
 * the parent prerequisites are checked. A flattened list of feature-on-feature prerequisites,
 * including those inside compound ones, is built once in the constructor and backs
 * HasPrerequisite.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Configuration.Internal
{
    internal abstract class FeatureBase<TSelfMut, TPrereqMut> : IFeature<TSelfMut, TPrereqMut>
        where TSelfMut : TPrereqMut
        where TPrereqMut : IMutability
    {
        public string FeatureName { get; }

        /// <summary>
        /// Holds only feature-type prerequisites, with compound ones expanded, stored as an array
        /// so the recursive walk runs once.
        /// </summary>
        private readonly IEnumerable<IFeaturePrerequisite<TPrereqMut>> featurePrerequisites;

        public bool IsSerializedToPlayer { get; }

        public IReadOnlyList<IFeaturePrerequisite<TPrereqMut>> Prerequisites { get; }

        /// <summary>
        /// Picks the prerequisite that is a flag of this feature's own mutability and has the
        /// feature's name. It is null if none matches, and SingleOrDefault throws if two match.
        /// </summary>
        public IFeatureFlag AssociatedFlag => Prerequisites.SingleOrDefault(p => p is IFeatureFlag<TSelfMut> f && f.FlagName == FeatureName) as IFeatureFlag<TSelfMut>;

        public string LocalizedFeatureName => Zaldaren.Resources.Properties.Resources.ResourceManager.GetString(FeatureName + "Name") ?? string.Empty;

        public string LocalizedDescription => Zaldaren.Resources.Properties.Resources.ResourceManager.GetString(FeatureName + "Description") ?? string.Empty;


        /// <summary>
        /// Returns null when no resource exists for the key.
        /// </summary>
        public string LocalizedTurnOffWarning => Zaldaren.Resources.Properties.Resources.ResourceManager.GetString(FeatureName + "TurnOffWarning");

        public string Description => AssociatedFlag?.FlagDescription ?? string.Empty;

        public bool RequiresApplicationRestart => AssociatedFlag?.RequiresApplicationRestart ?? false;

        public bool IsAvailable(IFeaturePrerequisiteCriteria criteria)
        {
            return Prerequisites.All(prerequisite => prerequisite.IsMet(criteria));
        }

        public bool AreParentPrerequisitesAvailable(IFeaturePrerequisiteCriteria criteria)
        {
            // Runs the same test as IsAvailable but skips the feature's own flag, so a feature
            // whose flag is off but whose other prerequisites are met gives true here and false
            // there.
            return this.Prerequisites.Where(p => !(p is IFeatureFlag<TSelfMut> f && f.FlagName == FeatureName)).
                All(prerequisite => prerequisite.IsMet(criteria));
        }

        protected FeatureBase(IFeatureFlag<TSelfMut> featureFlag, params IFeaturePrerequisite<TPrereqMut>[] prerequisites)
            : this(featureFlag, false, prerequisites)
        {
        }

        /// <summary>
        /// Puts the flag at index 0, ahead of the given prerequisites, and takes the feature name
        /// from the flag.
        /// </summary>
        protected FeatureBase(IFeatureFlag<TSelfMut> featureFlag, bool isSerializedToPlayer, params IFeaturePrerequisite<TPrereqMut>[] prerequisites)
            : this(featureFlag.FlagName, isSerializedToPlayer,
                  new IFeaturePrerequisite<TPrereqMut>[] { (IFeaturePrerequisite<TPrereqMut>)featureFlag }.
                Concat(prerequisites).
                ToArray())
        {
        }

        protected FeatureBase(string featureName, params IFeaturePrerequisite<TPrereqMut>[] prerequisites)
            : this(featureName, false, prerequisites)
        {
        }

        protected FeatureBase(string featureName, bool isSerializedToPlayer, params IFeaturePrerequisite<TPrereqMut>[] prerequisites)
        {
            FeatureName = featureName;
            IsSerializedToPlayer = isSerializedToPlayer;
            Prerequisites = prerequisites;
            featurePrerequisites = GetFlattenedFeaturePrerequisites(prerequisites).ToArray();
        }

        public bool HasPrerequisite(IFeature prerequisite)
        {
            return this.featurePrerequisites.Any(f => (f is FeaturePrerequisite<Static> sp && sp.Feature == prerequisite) || (f is FeaturePrerequisite<Dynamic> dp && dp.Feature == prerequisite));
        }

        private IEnumerable<IFeaturePrerequisite<TPrereqMut>> GetFlattenedFeaturePrerequisites(IEnumerable<IFeaturePrerequisite<TPrereqMut>> prerequisites)
        {
            foreach (var prerequisite in prerequisites)
            {
                if (prerequisite is FeaturePrerequisite<Static> || prerequisite is FeaturePrerequisite<Dynamic>)
                {
                    yield return prerequisite;
                }
                // Recurses into compound prerequisites so that nested feature prerequisites at any
                // depth are found.
                if (prerequisite is ICompoundFeaturePrerequisite<TPrereqMut> compoundPrerequisite)
                {
                    foreach (var p in GetFlattenedFeaturePrerequisites(compoundPrerequisite.Prerequisites))
                    {
                        yield return p;
                    }
                }
            }
        }
    }

}
