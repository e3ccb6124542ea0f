namespace Zaldaren.ContentLibrary.View.Internal;

using System.Windows.Forms;

/// <summary>
/// A host to help rename media in the media browser.
/// </summary>
internal interface IRenameHost
{
    /// <summary>
    /// Gets the text.
    /// </summary>
    string Text { get; }

    /// <summary>
    /// Gets the text alignment.
    /// </summary>
    HorizontalAlignment TextAlign { get; }

    /// <summary>
    /// Shows the <paramref name="textBox"/> rename text box.
    /// </summary>
    void ShowTextBox(Control textBox);

    /// <summary>
    /// Hides the <paramref name="textBox"/> rename text box.
    /// </summary>
    void HideTextBox(Control textBox);

    /// <summary>
    /// Executed when the user attempts to rename the media.
    /// </summary>
    /// <param name="newName">The new name to rename the media.</param>
    /// <returns>A task</returns>
    System.Threading.Tasks.Task RenameAsync(string newName);
}
