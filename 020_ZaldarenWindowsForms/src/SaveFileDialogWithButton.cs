using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Windows.Forms SaveFileDialog with a custom push button next to the standard file dialog buttons.
/// </summary>
public sealed class SaveFileDialogWithButton : FileDialogWithButton
{
    /// <summary>
    /// Gets the options the dialog requires.
    /// </summary>
    /// <value>The <see cref="FileOpenDialogOptions"/> the dialog requires.</value>
    private protected override FileOpenDialogOptions RequiredOptions => FileOpenDialogOptions.OverwritePrompt | FileOpenDialogOptions.StrictFileTypes | FileOpenDialogOptions.ForceFileSystem | FileOpenDialogOptions.PathMustExist;

    /// <summary>
    /// Creates the concrete <see cref="IFileDialog"/> implementing the dialog.
    /// </summary>
    /// <returns>The <see cref="IFileDialog"/> implementing the dialog.</returns>
    private protected override object CreateDialog()
    {
        return new FileSaveDialog();
    }
}
