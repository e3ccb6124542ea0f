using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;

namespace ElbeLia.CloudManager;

internal static class CloudPlayerTitleSync
{
    // The title for new Cloud copies: the player's user-defined title if it has one,
    // otherwise the project's.
    public static string Get(Project project) =>
        GetTitleFromPlayer(project.PlayerData, project.Title) ?? project.Title;

    public static void SyncFromPlayer(Project project)
    {
        // Null means there is nothing to sync: no player, no user-defined title, a blank one, or
        // one equal to the project title.
        var playerTitle = GetTitleFromPlayer(project.PlayerData, project.Title);
        if (playerTitle is null) return;

        // The sync is not a user edit, so it is kept out of undo history. The null-conditional
        // skips this when there is no undo manager.
        using var _ = project.UndoManager?.DisableUndoRegistration();
        project.Title = playerTitle;
    }

    public static void Apply(Project project, string title)
    {
        // Force a change notification even when the title is already the same.
        if (project.Title == title) project.Title = title + " ";

        project.Title = title;
        project.SetPlayerTitle(title, userDefined: true);
    }

    internal static string GetTitleFromPlayer(IPlayerData player, string projectTitle)
    {
        if (player is null || !player.IsUserDefinedTitle) return null;

        var title = player.GetTitle();

        return string.IsNullOrWhiteSpace(title) || title == projectTitle
            ? null
            : title;
    }
}
