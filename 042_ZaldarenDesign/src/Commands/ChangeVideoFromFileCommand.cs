/*
 * Supplies a replacement video chosen through RibbonMovieFromFileCommand.Browse and tags the
 * import as FromFile. GetReplacementVideoAsync does its work synchronously and wraps the answer in
 * a completed task.
 */
namespace Zaldaren.Design.Commands;

using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Resources = Zaldaren.Design.Properties.Resources;
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

[Command("ChangeVideoFromFile")]
public class ChangeVideoFromFileCommand : ChangeVideoCommand
{
    public ChangeVideoFromFileCommand()
    {
        this.Image = StockResources.GetSharedImage(StockImages.OpenText);
    }

    public override string Text => Resources.VideoFromFileDotDotDot;

    protected override VideoImportSource ImportSource => VideoImportSource.FromFile;

    protected sealed override Task<VideoResult?> GetReplacementVideoAsync()
    {
        string[]? movies = null;
        // When Browse returns false, the null result makes ChangeVideoCommand stop without
        // changes.
        if (!RibbonMovieFromFileCommand.Browse(ref movies, false))
        {
            return Task.FromResult<VideoResult?>(null);
        }

        // Single throws unless exactly one path was filled in; the second VideoResult argument is
        // left null.
        return Task.FromResult<VideoResult?>(new VideoResult(movies!.Single(), null));
    }
}
