namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// The modern player, stored in PlayerData.PlayerType as "unified".
/// </summary>
public static class PlayerUnifiedHelper
{
    public const string PlayerType = "unified";
}
