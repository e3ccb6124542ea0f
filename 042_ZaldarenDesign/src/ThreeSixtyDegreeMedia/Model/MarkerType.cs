namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Specifies the type of a three-sixty-degree media marker.
/// </summary>
public enum MarkerType
{
    /// <summary>Standard marker.</summary>
    Normal,

    /// <summary>Hot spot marker.</summary>
    Hotspot
}
