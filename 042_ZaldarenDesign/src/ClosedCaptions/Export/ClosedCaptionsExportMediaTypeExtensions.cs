/*
 * Gives the localized display name of an export media type from the Audio and Video group resource
 * strings. Any other value throws ArgumentOutOfRangeException. File names and combined-file
 * headers use this name.
 */
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.ClosedCaptions.Export;

using Resources = Zaldaren.Design.Properties.Resources;

internal static class ClosedCaptionsExportMediaTypeExtensions
{
    public static string GetDisplayName(this ClosedCaptionsExportMediaType mediaType)
    {
        return mediaType switch
        {
            ClosedCaptionsExportMediaType.Audio => Resources.AudioGroup,
            ClosedCaptionsExportMediaType.Video => Resources.VideoGroup,
            _ => throw new ArgumentOutOfRangeException(nameof(mediaType))
        };
    }
}
