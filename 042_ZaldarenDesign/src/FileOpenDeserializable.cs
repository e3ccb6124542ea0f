using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Provides deserialization logic tailored for file opening context, detecting compatibility and version requirements.
/// </summary>
/// <remarks>FileOpenDeserializable determines whether legacy deserialization should be used based on version
/// differences between the source file and the current application environment. This ensures compatibility and safe
/// upgrade paths when opening files created by different application versions.</remarks>
/// <param name="fileContext">The file context containing version and metadata information required to determine the appropriate deserialization
/// strategy.</param>
public sealed class FileOpenDeserializable(FileContext fileContext) : IDeserializable
{
    private readonly FileContext fileContext = fileContext;
    /// <summary>
    /// The current version is the destination version, so "older" means older than the version
    /// being written.
    /// </summary>
    private readonly IFileVersionEnforcer fileVersionEnforcer = new FileVersionEnforcer(fileContext.DestinationFileVersion, ManifestFeatures.AvailableFeatureNames);

    /// <summary>
    /// Gets a value indicating whether legacy deserialization should be used for the current context.
    /// </summary>
    /// <remarks>When <see langword="true"/>, the context is considered legacy and deserialization should
    /// use methods compatible with older formats. This property is determined by comparing the major version of the
    /// source file edition with the current environment edition.</remarks>
    public bool UseLegacyDeserializer => fileVersionEnforcer.IsMajorVersionOlder(fileContext.SourceFileVersion);
}
