/*
 * Collector passed through one CreateXElement call. It carries the optional writer and gathers
 * manifest feature names in a set, so duplicate names collapse.
 */
using System.Collections.Generic;

namespace Zaldaren.DataModel
{
    internal sealed class ModelWriterParticipant : IModelWriterParticipant
    {
        public ModelWriterParticipant(Zaldaren.Package.IModelWriter writer = null)
        {
            this.Writer = writer;
        }

        public Zaldaren.Package.IModelWriter Writer { get; }

        private readonly ISet<string> manifestFeatureNamesSet = new HashSet<string>();
        public ISet<string> ManifestFeatureNames => manifestFeatureNamesSet;

        public void AddManifestFeature(params string[] manifestFeatureNames)
        {
            // HashSet.UnionWith throws ArgumentNullException if null is passed as the array.
            this.manifestFeatureNamesSet.UnionWith(manifestFeatureNames);
        }

        public void AddManifestFeatures(IEnumerable<string> manifestFeatureNames)
        {
            this.manifestFeatureNamesSet.UnionWith(manifestFeatureNames);
        }

        /// <summary>
        /// Returns false when there is no writer or the writer has no context.
        /// </summary>
        public bool ContainsWrittenFeature(string manifestFeatureName)
        {
            if (this.Writer?.Context != null)
            {
                return this.Writer.Context.ContainsWrittenFeature(manifestFeatureName);
            }

            return false;
        }
    }

}
