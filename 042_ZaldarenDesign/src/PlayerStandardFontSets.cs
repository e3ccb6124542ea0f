namespace Zaldaren.Design;

/// <summary>
/// Provides identifiers of standard font sets used by the player.
/// </summary>
public static class PlayerStandardFontSets
{
    /// <summary>
    /// Gets the identifier of the video font set.
    /// </summary>
    public static readonly string VideoFontsId = "video_fonts";
}
