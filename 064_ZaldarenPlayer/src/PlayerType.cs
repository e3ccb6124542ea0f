/*
 * Holds the two player type names as lower-case string constants.
 */
namespace Zaldaren.Player;

public static class PlayerType
{
    public const string Classic = "classic";
    public const string Unified = "unified";
}
