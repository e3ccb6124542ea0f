namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Represents the type of icon displayed on a 360 media marker.
/// </summary>
public enum MarkerIconType
{
    /// <summary>The standard media marker icon.</summary>
    Normal,

    /// <summary>The numbered icon.</summary>
    Numbered
}
