namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// The names of the fonts that the players use by default: Open Sans for the classic player,
/// Lato for the modern (unified) one.
/// </summary>
public static class ZaldarenFontNames
{
    public const string OpenSans = "Open Sans";

    public const string Lato = "Lato";
}
