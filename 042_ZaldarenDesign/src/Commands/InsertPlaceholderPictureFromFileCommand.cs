/*
 * Lets the user pick a raster or vector file and inserts it as an image into the given
 * placeholder. The insert goes through a PlaceholderItemInserter that is created on first use and
 * then reused.
 */
using System.Threading.Tasks;
using Zaldaren.Design.Shapes;
namespace Zaldaren.Design.Commands;

/// <summary>
/// Inserts a picture into a placeholder
/// </summary>
internal sealed class InsertPlaceholderPictureFromFileCommand : InsertPlaceholderItemCommand
{
    private IPlaceholderItemInserter? placeholderItemInserter;

    private IPlaceholderItemInserter PlaceholderItemInserter => placeholderItemInserter ??=
        new PlaceholderItemInserter(() => Command.GetCommand<Ribbon.RibbonMovieFromFileCommand>());

    protected override Task OnInsertPlaceholderItemAsync(IPlaceholder placeholder)
    {
        var dlg = new MediaBrowser { Mode = MediaBrowseMode.RasterAndVector };
        // All work here is synchronous; a completed task is returned both when no file is chosen
        // and after the insertion.
        if (!dlg.Browse(out string selectedFileName))
        {
            return Task.FromResult<object>(null);
        }

        PlaceholderItemInserter.InsertPlaceholderImage(placeholder, selectedFileName,
            Properties.Resources.InsertPictureCommandTransactionName);
        return Task.FromResult<object>(null);
    }
}
