using Zaldaren.Model;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

/// <summary>
/// Provides methods to evaluate version compatibility and feature availability between different file versions.
/// </summary>
/// <remarks>FileVersionEnforcer is used to determine whether upgrades or downgrades across major versions are
/// supported, and to identify missing features required to transition from one file edition to another. This class
/// breaks the typical dependency chain formed by EnvironmentOperations being largely static. This can make it easier
/// to replace in tests or edge cases.</remarks>
/// <param name="currentFileVersion">The current file version</param>
/// <param name="features">A list of available features.</param>
public sealed class FileVersionEnforcer(System.Version currentFileVersion, IEnumerable<string> features) : IFileVersionEnforcer
{
    private readonly System.Version currentFileVersion = currentFileVersion;
    private readonly IEnumerable<string> features = features;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileVersionEnforcer"/> class with the Environmentoperations and features.
    /// </summary>
    /// <param name="environmentOperations"></param>
    /// <param name="features"></param>
    public FileVersionEnforcer(IEnvironmentOperations environmentOperations, IEnumerable<string> features) : this(environmentOperations.FileVersion, features)
    { }

    /// <summary>
    /// Determines whether the specified target file edition requires an upgrade based on major version.
    /// </summary>
    public bool IsMajorVersionNewer(System.Version targetFileVersion)
    {
        // Only major versions are compared; 5.0 against a current 4.9 is newer, 4.9 against 4.0 is
        // not.
        return targetFileVersion.Major > currentFileVersion.Major;
    }

    /// <summary>
    /// Determines whether the specified target file version has an older major version.
    /// </summary>
    public bool IsMajorVersionOlder(System.Version targetFileVersion)
    {
        // Minor and build parts are ignored, so equal majors are never older.
        return targetFileVersion.Major < currentFileVersion.Major;
    }

    /// <summary>
    /// Gets a list of features available in targetFileEdition that are not included in the current edition, using the
    /// provided feature manifest as a reference.
    /// </summary>
    /// <param name="featureManifest">A collection of feature descriptors to evaluate for availability in the target file edition. Each
    /// descriptor should include the feature name, description, and activation status.</param>
    /// <returns>An enumerable collection of feature descriptors that are present in the target file edition but missing from the
    /// current edition.</returns>
    public IEnumerable<(string Name, string Description, bool IsFixable)> GetMissingFeatures(IEnumerable<(string featureName, string description, bool activated)> featureManifest)
    {
        // Manifest names are matched to available features ignoring case, so "Quiz" and "quiz" are
        // the same feature.
        var missingFeatures = featureManifest.Where(feature => !features.Contains(feature.featureName, System.StringComparer.OrdinalIgnoreCase)).ToList();

        // The list is left unchanged here, so the result is every manifest feature whose name is
        // not available.
        RemoveConflictingFeatures(missingFeatures);
        return missingFeatures;
    }

    private static void RemoveConflictingFeatures(List<(string featureName, string description, bool activated)> missingFeatures)
    {
    }
}
