/*
 * Works out scratch folders for publish and preview under a Common folder inside the temp
 * directory. A set CustomScratchFolder overrides the preview path.
 */
using System.IO;
using static Zaldaren.Windows.Forms.Instances;
using JetBrains.Annotations;

namespace Zaldaren.Player;

public sealed class WorkingPublishFolder
{
    public const int Version = 7;

    [CanBeNull]
    public static string CustomScratchFolder { get; set; }

    public static string PublishScratchDirectory => Path.Combine(ProjectsFolderPath, "Publish");

    public static string PreviewScratchDirectory => Path.Combine(ProjectsFolderPath, "Preview");

    private static string ProjectsFolderPath => Path.Combine(FileEnvironmentSettings.TempDirectory, "Common");

    public static string GetProjectPreviewScratchPath(string key)
    {
        // used by slidedeck
        if (CustomScratchFolder != null)
        {
            // When a custom folder is set, key is ignored, so every project shares that single
            // folder.
            return CustomScratchFolder;
        }

        return Path.Combine(PreviewScratchDirectory, key);
    }
}
