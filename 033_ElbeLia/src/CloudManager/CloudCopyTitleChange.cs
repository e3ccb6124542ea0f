using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.IO;
using System;

namespace ElbeLia.CloudManager;

/// <summary>
/// Changes a project's title for a Cloud copy and restores the previous title on dispose,
/// unless the project ended up saved somewhere else.
/// </summary>
internal sealed class CloudCopyTitleChange : IDisposable
{
    private readonly ProjectFile projectFile;
    private readonly Project project;
    private readonly string originalFilePath;
    private readonly string cloudFilePath;
    private readonly string newTitle;

    // Restore exactly what was there before, rather than assuming the project's own title
    // was the one in use: the player can hold a user-defined title that differs from it.
    private readonly string titleToRestore;
    private readonly IPlayerData player;
    private readonly string playerTitleToRestore;

    /// <summary>
    /// Captures the path and titles up front, because the project may be saved elsewhere or
    /// retitled before dispose.
    /// </summary>
    private CloudCopyTitleChange(ProjectFile projectFile, Project project, string cloudFilePath, string newTitle)
    {
        this.projectFile = projectFile;
        this.project = project;
        originalFilePath = projectFile.FileName;
        this.cloudFilePath = cloudFilePath;
        this.newTitle = newTitle;

        // An empty title restores the "no explicit title" state rather than pinning the derived
        // title.
        titleToRestore = !string.IsNullOrEmpty(project.Title) ? project.Title : string.Empty;
        player = project.PlayerData;
        playerTitleToRestore = player?.IsUserDefinedTitle == true
            ? player.GetTitle()
            : null;
    }

    public void Dispose()
    {
        // Restore only if the title is still ours and the file stayed at its original path, not
        // the Cloud path. A user retitle or a save-as keeps the change.
        if (!ShouldRestore(originalFilePath, cloudFilePath, projectFile.FileName,
            newTitle, project.Title)) return;

        // The player title is touched only while it still holds the new title, so a later user
        // edit to it survives.
        if (ShouldRestorePlayerTitle(player, newTitle)) RestorePlayerTitle();

        project.Title = titleToRestore;
    }

    public static CloudCopyTitleChange Begin(ProjectFile projectFile, string cloudFilePath, string newTitle)
    {
        // Returns null when the file holds no Project, so callers must allow for a null
        // disposable.
        return projectFile.Project is not Project project ? null : new CloudCopyTitleChange(
            projectFile,
            project,
            cloudFilePath,
            newTitle);
    }

    internal static bool ShouldRestore(
        string originalFilePath,
        string cloudFilePath,
        string finalFilePath,
        string newTitle,
        string currentTitle) =>
        currentTitle == newTitle &&
        PathHelper.PathsEqual(finalFilePath, originalFilePath) &&
        !PathHelper.PathsEqual(finalFilePath, cloudFilePath);

    internal static bool ShouldRestorePlayerTitle(IPlayerData player, string newTitle) =>
        player is not null && player.GetTitle() == newTitle;

    private void RestorePlayerTitle()
    {
        if (playerTitleToRestore is not null)
        {
            player.SetTitle(playerTitleToRestore);
        }
        else
        {
            // Without a prior user-defined title, clear it and drop the flag so the player falls
            // back to the project title.
            player.SetTitle(string.Empty);
            player.IsUserDefinedTitle = false;
        }
    }
}
