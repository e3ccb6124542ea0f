using System;
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface IFileVersionEnforcer
{
    bool IsMajorVersionNewer(Version targetFileVersion);

    bool IsMajorVersionOlder(Version targetFileVersion);

    /// <summary>
    /// The result tuple elements are unnamed; their positions follow the manifest's (string,
    /// string, bool) shape.
    /// </summary>
    IEnumerable<(string featureName, string description, bool activated)> GetMissingFeatures(IEnumerable<(string featureName, string description, bool activated)> featureManifest);
}
