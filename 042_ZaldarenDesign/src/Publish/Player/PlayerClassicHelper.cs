namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// The classic player, stored in PlayerData.PlayerType as "classic".
/// </summary>
public static class PlayerClassicHelper
{
    public const string PlayerType = "classic";
}
