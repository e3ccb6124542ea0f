/*
 * Keeps a snapshot of the player's title and title visibility: the constructor takes it at once,
 * Save replaces it, and Restore writes it back to the same player data.
 */
using Zaldaren.Design.Publish.Player;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout;

public sealed class PlayerLayoutRestorePoint : IPublishRestorePoint
{
    private readonly IPlayerData playerData;
    private string? title;
    private bool showTitle;

    public void Save()
    {
        title = playerData.GetTitle(true)!;
        showTitle = playerData.GetShowTitle();
    }

    public void Restore()
    {
        playerData.SetTitle(title);
        playerData.SetShowTitle(showTitle);
    }

    public PlayerLayoutRestorePoint(IPlayerData playerData)
    {
        this.playerData = playerData;
        // Taking the snapshot here means Restore has values even if Save is never called.
        Save();
    }
}
