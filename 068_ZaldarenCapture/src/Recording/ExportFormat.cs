using System.ComponentModel;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Determines the container format of the exported video.
/// </summary>
public enum ExportFormat
{
    /// <summary>
    /// None is the default value, so an unset format is distinct from both real containers.
    /// </summary>
    None,
    [Description("mp4")]
    MP4,
    [Description("webm")]
    WEBM
}
