namespace Zaldaren.Capture.Recording;

/// <summary>
/// Determines the intended use of the exported video.
/// </summary>
public enum ExportUse
{
    /// <summary>
    /// None is the default value, marking that no use has been chosen.
    /// </summary>
    None,
    Video,
    SubFrame
}
