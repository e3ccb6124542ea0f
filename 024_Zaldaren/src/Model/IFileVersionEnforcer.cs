using System;
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface IFileVersionEnforcer
{
    bool IsMajorVersionNewer(Version targetFileVersion);

    bool IsMajorVersionOlder(Version targetFileVersion);

    /// <summary>
    /// The missing features, each as the manifest gives it: its name, its description and whether
    /// the user can fix its absence (IsFixable).
    /// </summary>
    IEnumerable<(string Name, string Description, bool IsFixable)> GetMissingFeatures(IEnumerable<(string featureName, string description, bool activated)> featureManifest);
}
