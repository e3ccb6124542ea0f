using Zaldaren.Document.Parts;
using Zaldaren.Package;

namespace Zaldaren.Enums;

/// <summary>
/// The file extension that a media part of each kind is stored under.
/// </summary>
public static class MediaDataPartTypeInfo
{
    /// <summary>
    /// The extension with its leading dot; a kind without one gives an empty string.
    /// </summary>
    public static string GetTargetExtension(MediaDataPartType mediaDataPartType) =>
        MediaDataPart.MediaTypes.TryGetValue(mediaDataPartType, out var mediaType) ? mediaType.Extension : string.Empty;
}
