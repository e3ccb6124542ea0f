namespace Zaldaren.Player;

/// <summary>
/// Output folder names for content and HTML5 output.
/// </summary>
public interface IPlayerContentFolder
{
    /// <summary>
    /// Returns the folder name of the view content
    /// </summary>
    string ContentFolder { get; set; }

    /// <summary>
    /// Gets or sets the HTML5 folder.
    /// </summary>
    string Html5Folder { get; set; }

    /// <summary>
    /// Gets the content folder base name.
    /// </summary>
    string ContentFolderBase { get; }

    /// <summary>
    /// Gets the HTML5 folder base name.
    /// </summary>
    string Html5FolderBase { get; }
}
