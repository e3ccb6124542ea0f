/*
 * Helpers shared by both save commands: one returns the cloud image when the file cache tracks the
 * project file and the local image otherwise, the other asks both save commands to update.
 */
using Zaldaren.Design.Commands;
using ElbeLia.CloudManager;

namespace ElbeLia.Commands.Overrides;

internal static class CloudSaveIconSwap
{
    public static System.Drawing.Image GetImage(
        CloudProjectFileCache fileCache,
        string? projectFileName,
        System.Drawing.Image cloudImage,
        System.Drawing.Image localImage)
    {
        return fileCache.IsCloudTracked(projectFileName) ? cloudImage : localImage;
    }

    public static void RefreshSaveCommands()
    {
        Command.GetCommand<SaveCommand>().Update(null);
        Command.GetCommand<SaveItemCommand>().Update(null);
    }
}
