using Zaldaren.Configuration;

namespace Zaldaren.Model
{
    /// <summary>
    /// Represents a feature required by the root manifest document.
    /// </summary>
    public sealed class ManifestFeature : IManifestFeature
    {
        private readonly IFeature requiredFeature;

        /// <summary>
        /// Gets the name of the feature.
        /// </summary>
        public string FeatureName { get; }

        /// <summary>
        /// Gets a bool indicating whether the feature is available.
        /// </summary>
        public bool IsAvailable => requiredFeature == null || Instances.FeatureService.IsAvailable(requiredFeature);

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifestFeature"/> class.
        /// </summary>
        /// <param name="featureName">The name of the feature.</param>
        /// <param name="requiredFeature">The feature required for the manifest feature to be available.</param>
        public ManifestFeature(string featureName, IFeature requiredFeature = null)
        {
            FeatureName = featureName;
            // With no required feature the manifest feature is always available. Otherwise the
            // feature service is asked on every read of IsAvailable, so the answer can change over
            // time.
            this.requiredFeature = requiredFeature;
        }
    }
}
