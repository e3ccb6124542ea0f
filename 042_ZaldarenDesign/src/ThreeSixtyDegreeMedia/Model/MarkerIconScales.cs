namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Provides the scale factors used for marker icons.
/// </summary>
internal static class MarkerIconScales
{
    /// <summary>Half-size scale factor (0.5).</summary>
    internal const float Small = 0.5f;

    /// <summary>Medium scale factor (0.8).</summary>
    internal const float Medium = 0.8f;

    /// <summary>Full-size scale factor (1.0).</summary>
    internal const float Large = 1.0f;
}
