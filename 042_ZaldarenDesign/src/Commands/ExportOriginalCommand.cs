/*
 * Exports the original asset behind the selection to a file the user picks. The asset is either
 * the panorama of a 360-degree image or the first selected shape's asset. ExportAsset proposes a
 * unique name with the asset's real extension and asks Browse for the final path. It saves the
 * file, shows a warning on failure and, on success, opens the folder with the file selected.
 * CreateSaveFileFilterWithExtension builds the dialog filter from an all-files entry plus an entry
 * for that extension.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Zaldaren.Design.UI.Ribbon;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.VisualStyles;

#endregion

namespace Zaldaren.Design.Commands;

[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
public class ExportOriginalCommand : BaseCommand
{
    #region Properties

    public override string Text
    {
        get
        {
            return FormatterContext.Shapes.All(shape => shape is Characters.ICharacterShape)
                ? Design.Properties.Resources.ExportCharacterOriginalPoseImageCommandText
                : Design.Properties.Resources.ExportOriginalImageCommandText;
        }
    }

    public override string? ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected ExportOriginalCommand()
    {
        Events = ProjectEvent.None;
    }

    #endregion

    /// <summary>
    /// Returns the saved path, or null if the user cancels or saving fails. The default name comes
    /// from exportFileName, or else the asset's export name, and the asset's extension always
    /// replaces any extension the name carries.
    /// </summary>
    public string? ExportAsset(IAsset asset, string? exportFileName = null, string? saveAsFileDialogTitle = null)
    {
        string fileName = Path.ChangeExtension(exportFileName ?? asset.ExportFileName, asset.AssetFileExtension);
        fileName = FileHelper.GetUniqueFileName(fileName);

        if (!Browse(saveAsFileDialogTitle, ref fileName))
        {
            return null;
        }

        try
        {
            // A false return and an IO or access exception are handled the same way. Other
            // exceptions propagate.
            if (!asset.SaveAssetToFile(fileName))
            {
                ShowExportFailedWarning(fileName);
                return null;
            }
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            ShowExportFailedWarning(fileName);
            return null;
        }

        // Runs only after a successful save and shows the exported file in its folder.
        shell32.OpenFolderAndSelectFiles(Path.GetDirectoryName(fileName)!, fileName);
        return fileName;
    }

    private static void ShowExportFailedWarning(string fileName)
    {
        MessageBoxEx.ShowWarning(string.Format(Resources.Properties.Resources.CantCreateFileErrorX, fileName));
    }

    protected override void OnExecute(params object?[]?values)
    {
        // Nothing is exported without a current slide.
        if (ProjectProvider.CurrentSlide == null)
        {
            return;
        }

        IAsset? asset = GetAssetForExport();

        if (asset != null)
        {
            // For a character shape, the character configuration name becomes the suggested file
            // name.
            ExportAsset(asset, Design.UI.Ribbon.FormatterContext.CharacterShape?.Configuration.Name);
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }

    private IAsset? GetAssetForExport()
    {
        // A 360-degree image takes priority. Otherwise only the first selected shape's asset is
        // exported.
        return Design.UI.Ribbon.FormatterContext.ThreeSixtyDegreeImage == null
                   ? Design.UI.Ribbon.FormatterContext.Shapes.FirstOrDefault()?.Asset
                   : Design.UI.Ribbon.FormatterContext.ThreeSixtyDegreeImage.PanoramaAsset;
    }


    /// <summary>
    /// The filter always starts with the all-files entry. For a non-blank extension, a second entry
    /// is appended. Example: reference "PNG Image|*.png|JPEG|*.jpg" with ".png" finds "*.png" at
    /// index 1 and appends "|PNG Image|*.png". Only an exact pattern match counts. For no match,
    /// the shell's type description is used, or else the extension without its dot, in upper case,
    /// plus " File", e.g. ".webp" gives "WEBP File (*.webp)|*.webp".
    /// </summary>
    public static string CreateSaveFileFilterWithExtension(string fileName, string? fileExtension, string referenceFileFilter)
    {
        string fileFilter = Resources.Properties.Resources.AllFilesFilter;

        if (!string.IsNullOrWhiteSpace(fileExtension))
        {
            string[] filters = referenceFileFilter.Split('|');

            int extensionIndex = filters.IndexOf($"*{fileExtension}");

            // Index 0 is excluded because a pattern needs its description at the index before it.
            if (extensionIndex > 0)
            {
                fileFilter += $"|{filters[extensionIndex - 1]}|{filters[extensionIndex]}";
            }
            else
            {
                string? typeDescription = shell32.GetFileTypeDescription(fileName);
                string fileType = string.IsNullOrWhiteSpace(typeDescription)
                                      ? fileExtension.ToUpper().Substring(1) + " File"
                                      : typeDescription;
                fileFilter += $"|{fileType} (*{fileExtension})|*{fileExtension}";
            }
        }

        return fileFilter;
    }

    /// <summary>
    /// Shows the save dialog and, on OK, writes the chosen path back through fileName. It also
    /// remembers that folder as the next export directory.
    /// </summary>
    private bool Browse(string? saveAsFileDialogTitle, ref string? fileName)
    {
        using SaveFileDialog dlg = new SaveFileDialog();

        if (string.IsNullOrWhiteSpace(saveAsFileDialogTitle))
        {
            saveAsFileDialogTitle = FormatterContext.Shapes.All(shape => shape is Characters.ICharacterShape)
                                        ? Design.Properties.Resources.ExportCharacterOriginalPoseImageDialogTitle
                                        : Design.Properties.Resources.ExportOriginalImageDialogTitle;
        }

        dlg.Title = saveAsFileDialogTitle;

        string extension = Path.GetExtension(fileName);
        string filter = CreateSaveFileFilterWithExtension(fileName, extension, Zaldaren.Windows.Forms.Instances.EnvironmentSettings.PictureSaveFilter);

        dlg.Filter = filter;
        // FilterIndex is one-based, so 2 preselects the entry appended for the file's extension
        // after the all-files entry.
        dlg.FilterIndex = 2;
        dlg.DefaultExt = extension;
        dlg.AddExtension = true;
        dlg.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ExportDirectory;
        // The proposed name is made unique again, this time inside the export directory, and only
        // its file-name part is given to the dialog.
        dlg.FileName = Path.GetFileName(FileHelper.GetUniqueFileName(Path.Combine(dlg.InitialDirectory, Path.GetFileName(fileName))));

        if (Dialog.ShowDialog(dlg) == DialogResult.OK)
        {
            fileName = dlg.FileName;
            Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ExportDirectory = Path.GetDirectoryName(fileName);
            return true;
        }

        return false;
    }
}
