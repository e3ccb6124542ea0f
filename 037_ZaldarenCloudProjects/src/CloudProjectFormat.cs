using Zaldaren.ThreeSixty.Api.CloudManager;

namespace Zaldaren.CloudProjects;

/// <summary>Versions of the structures the cloud project files are written in.</summary>
internal static class CloudProjectFormat
{
    /// <summary>Gets the version of the manifest file this software writes.</summary>
    public const int ManifestVersion = 1;

    /// <summary>Gets the version of the store index and the pending save record this software writes.</summary>
    public const int RecordVersion = 1;

    /// <summary>Determines whether this software understands a manifest.</summary>
    /// <param name="manifest">The manifest to test.</param>
    /// <returns>
    /// Whether this software understands the way the manifest is written; otherwise <c>false</c>, meaning the software
    /// must not change the content referenced by the manifest.
    /// </returns>
    public static bool IsUnderstood(CloudProjectManifest manifest)
    {
        // Older versions are accepted as well, so a manifest written by newer software is marked
        // not understood and its content is left unchanged.
        return manifest.FormatVersion <= ManifestVersion;
    }
}
