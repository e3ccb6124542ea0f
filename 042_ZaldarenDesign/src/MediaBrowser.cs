using System.IO;
using System.Windows.Forms;

namespace Zaldaren.Design;

/// <summary>
/// The open-file dialog for pictures: it offers the raster pictures, the vector ones or both (by
/// <see cref="Mode"/>), starts in the folder pictures were last taken from and remembers the
/// folder of an accepted choice.
/// </summary>
public sealed class MediaBrowser
{
    public MediaBrowseMode Mode { get; set; } = MediaBrowseMode.RasterAndVector;

    public bool MultiSelect { get; set; }

    /// <summary>The dialog's title; the system's own when null.</summary>
    public string Title { get; set; }

    /// <summary>Lets the user choose one file; false when the dialog is cancelled.</summary>
    public bool Browse(out string fileName)
    {
        bool chosen = Browse(out string[] fileNames);
        fileName = chosen ? fileNames[0] : null;
        return chosen;
    }

    /// <summary>
    /// Lets the user choose files (several when <see cref="MultiSelect"/> is set); false when the
    /// dialog is cancelled.
    /// </summary>
    public bool Browse(out string[] fileNames)
    {
        var settings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;
        using var dialog = new OpenFileDialog
        {
            Multiselect = MultiSelect,
            Filter = Mode switch
            {
                MediaBrowseMode.Raster => settings.RasterImageOpenFilter,
                MediaBrowseMode.Vector => settings.VectorImageOpenFilter,
                _ => settings.PictureOpenFilter,
            },
            InitialDirectory = settings.PictureDirectory,
        };
        if (Title != null)
        {
            dialog.Title = Title;
        }

        if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(dialog) != DialogResult.OK || dialog.FileNames.Length == 0)
        {
            fileNames = null;
            return false;
        }

        fileNames = dialog.FileNames;
        settings.PictureDirectory = Path.GetDirectoryName(dialog.FileName);
        return true;
    }
}
