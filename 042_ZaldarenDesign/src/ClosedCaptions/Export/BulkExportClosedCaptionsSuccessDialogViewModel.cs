/*
 * Backs the export success dialog. It builds an accessible name from the dialog title and the
 * success message, and a location message formatted with the output path in the current culture.
 * It also provides a command that opens the output's folder in the shell with the output file
 * selected.
 */
using System.IO;
using System.Windows.Input;
using Zaldaren.Design.Properties;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Wpf;

namespace Zaldaren.Design.ClosedCaptions.Export;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class BulkExportClosedCaptionsSuccessDialogViewModel
{
    private readonly string outputPath;

    public string AutomationName { get; }

    public string LocationMessage { get; }

    public ICommand OpenFolderCommand { get; }

    public BulkExportClosedCaptionsSuccessDialogViewModel(string outputPath)
    {
        this.outputPath = outputPath;
        this.AutomationName = $"{Resources.BulkExportCaptionsDialogTitle}. {Resources.BulkExportCaptionsExportSuccessMessage}";
        this.LocationMessage = string.Format(
            System.Globalization.CultureInfo.CurrentCulture,
            Resources.BulkExportCaptionsExportLocationMessage,
            outputPath);
        this.OpenFolderCommand = new Command(this.OpenFolder);
    }

    private void OpenFolder()
    {
        var folderPath = Path.GetDirectoryName(this.outputPath);
        // Does nothing when the path has no directory part or the folder is not there, so the
        // shell is only asked to open a folder that exists.
        if (!string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath))
        {
            shell32.OpenFolderAndSelectFiles(folderPath, new[] { this.outputPath });
        }
    }
}
