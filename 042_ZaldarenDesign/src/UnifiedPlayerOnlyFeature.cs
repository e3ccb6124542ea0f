/*
 * Describes a feature that only the unified player supports. Name, availability and description
 * come from the manifest entry, and usage comes from the supplied predicate.
 */
using System;
using System.Globalization;
using Zaldaren.Model;

namespace Zaldaren.Design
{
    public class UnifiedPlayerOnlyFeature : IUnifiedPlayerOnlyFeature
    {
        private readonly IManifestFeature manifestFeature;
        private readonly Func<IProject, bool> isUsed;

        public UnifiedPlayerOnlyFeature(IManifestFeature manifestFeature, Func<IProject, bool> isUsed)
        {
            this.manifestFeature = manifestFeature;
            this.isUsed = isUsed;
        }

        public string FeatureName => manifestFeature.FeatureName;

        public bool IsAvailable => manifestFeature.IsAvailable;

        /// <summary>
        /// The predicate is evaluated against the current project on every read; the result is
        /// never cached.
        /// </summary>
        public bool IsUsed => isUsed(ProjectProvider.Current);

        public string Description => ManifestFeatures.GetDescription(FeatureName, CultureInfo.CurrentCulture);
    }
}
