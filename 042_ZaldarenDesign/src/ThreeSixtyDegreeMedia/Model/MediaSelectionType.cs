namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Identifies the type of media asset associated with a marker.
/// </summary>
public enum MediaSelectionType
{
    /// <summary>No media type is active.</summary>
    None,

    /// <summary>Image media.</summary>
    Image,

    /// <summary>Video media.</summary>
    Video,

    /// <summary>Audio media.</summary>
    Audio,

    /// <summary>Panel button.</summary>
    Button
}
