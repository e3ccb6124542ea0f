using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Replaces the picture with an image file the user picks; the folder chosen is remembered for
/// the next time.
/// </summary>
public class ChangePictureFromFileCommand : ChangePictureCommand
{
    protected ChangePictureFromFileCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.PictureFromFile16x16);
    }

    public override string Text => Resources.PictureFromFileCommandText;

    /// <summary>
    /// Null when the user cancels.
    /// </summary>
    protected internal override Task<ReplacementImageInfo?> GetReplacementImageInfoAsync(IAsset? existingAsset = null)
    {
        var settings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;
        using var dialog = new OpenFileDialog
        {
            Title = Resources.PictureFromFile,
            Filter = settings.PictureOpenFilter,
            InitialDirectory = settings.PictureDirectory,
            Multiselect = false
        };

        if (Dialog.ShowDialog(dialog, null) != DialogResult.OK)
        {
            return Task.FromResult<ReplacementImageInfo?>(null);
        }

        settings.PictureDirectory = Path.GetDirectoryName(dialog.FileName);
        return Task.FromResult<ReplacementImageInfo?>(new ReplacementImageInfo(new FileInfo(dialog.FileName)));
    }
}
