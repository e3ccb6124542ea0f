/*
 * Pairs a writer with a set of manifest feature names. AddManifestFeature takes any number of
 * names through params, and AddManifestFeatures takes an enumerable.
 */
using System.Collections.Generic;

namespace Zaldaren.DataModel
{
    public interface IModelWriterParticipant
    {
        Zaldaren.Package.IModelWriter Writer { get; }

        ISet<string> ManifestFeatureNames { get; }

        void AddManifestFeature(params string[] manifestFeatureName);
        void AddManifestFeatures(IEnumerable<string> manifestFeatureNames);

        bool ContainsWrittenFeature(string manifestFeatureName);
    }
}
