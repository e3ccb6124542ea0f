using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Windows.Forms OpenFileDialog with a custom push button next to the standard file dialog buttons.
/// </summary>
public sealed class OpenFileDialogWithButton : FileDialogWithButton
{
    /// <summary>
    /// Gets the options the dialog requires.
    /// </summary>
    /// <value>The <see cref="FileOpenDialogOptions"/> the dialog requires.</value>
    private protected override FileOpenDialogOptions RequiredOptions => FileOpenDialogOptions.ForceFileSystem | FileOpenDialogOptions.PathMustExist | FileOpenDialogOptions.FileMustExist;

    /// <summary>
    /// Creates the concrete <see cref="IFileDialog"/> implementing the dialog.
    /// </summary>
    /// <returns>The <see cref="IFileDialog"/> implementing the dialog.</returns>
    private protected override object CreateDialog()
    {
        return new FileOpenDialog();
    }
}
