namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Specifies the area of a three-sixty-degree media marker to focus.
/// </summary>
public enum MarkerFocus
{
    /// <summary>No specific area is targeted.</summary>
    None,

    /// <summary>Focus the marker title area.</summary>
    Title,

    /// <summary>Focus the marker body area.</summary>
    Body,

    /// <summary>Focus the marker image area.</summary>
    Image,

    /// <summary>Focus the marker audio area.</summary>
    Audio,

    /// <summary>Focus the marker video area.</summary>
    Video,

    /// <summary>Clear any active marker focus.</summary>
    Deselect
}
