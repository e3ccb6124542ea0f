namespace Zaldaren.Design;

/// <summary>
/// Remembers the user's last-inserted file path without persisting managed cloud project temp paths.
/// </summary>
public static class ProjectBrowseFolder
{
    /// <summary>
    /// Stores the directory when it is not a managed cloud project file directory.
    /// </summary>
    /// <param name="directory">The directory containing a file the user inserted.</param>
    public static void Remember(string? directory)
    {
        if (string.IsNullOrWhiteSpace(directory) ||
            Zaldaren.ThreeSixty.Model.CloudProjects.CloudProjectPaths.IsManagedFileDirectory(directory))
        {
            // Null, empty or whitespace input and managed cloud directories leave the previously
            // stored browse directory unchanged.
            return;
        }

        // Stored as given, with no normalization or existence check.
        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectBrowseDirectory = directory;
    }
}
