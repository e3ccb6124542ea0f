using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Svg;
using Zaldaren.Drawing;
using Zaldaren.Video.Encoder;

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
                MediaBrowseMode.InsertStorylineResource => settings.PictureOpenFilter + "|" + settings.MovieOpenFilterWithoutFlash,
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

    /// <summary>
    /// Lets the user choose files and gives each with the task that checks it: the task loads the
    /// picture (the first frame of a video, a drawing of a vector picture) and fails or gives no
    /// image when the file is no usable medium.
    /// </summary>
    public bool BrowseForTasks(out BrowseResult[] results)
    {
        if (!Browse(out string[] fileNames))
        {
            results = null;
            return false;
        }

        results = fileNames
            .Select(fileName => new BrowseResult(fileName, token => Task.Run(() => LoadPreview(fileName), token)))
            .ToArray();
        return true;
    }

    private static IImageContainer LoadPreview(string fileName)
    {
        var assetType = AssetTypeCalculator.ExtractAssetType(fileName);
        if (AssetTypeCalculator.IsVector(assetType))
        {
            return new ImageContainer(SvgDocument.Open<SvgDocument>(fileName).ToBitmap(new SizeF(1280, 1280)));
        }

        if (AssetTypeCalculator.IsMovie(assetType))
        {
            return new ImageContainer(ThumbnailGenerator.GetVideoThumbnail(fileName, new Size(1280, 720)));
        }

        return new ImageContainer(fileName);
    }

    /// <summary>A chosen file and the task that checks it (see <see cref="BrowseForTasks"/>).</summary>
    public sealed record BrowseResult(string FileName, Func<CancellationToken, Task<IImageContainer>> ValidationTask);
}
