/*
 * Supplies a replacement video picked through a stock-media provider and tags the import as
 * FromStockMedia. The provider is created once per command from a factory: a new StockMediaFactory
 * by default, or one passed in.
 */
namespace Zaldaren.Design.Commands;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design.Properties;
using Zaldaren.Design.StockMedia;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Resources = Zaldaren.Design.Properties.Resources;
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

[Command("ChangeVideoFromStockVideos")]
public class ChangeVideoFromStockVideosCommand : ChangeVideoCommand
{
    private readonly IStockMediaProvider stockMediaProvider;

    public ChangeVideoFromStockVideosCommand()
        : this(new StockMediaFactory())
    {
        // The chained constructor builds the provider first, then the image is set.
        this.Image = StockResources.GetSharedImage(StockImages.AccountManagement);
    }

    public ChangeVideoFromStockVideosCommand(IStockMediaFactory stockMediaFactory)
    {
        // The lambdas read UndoManager and SlideView only when the provider calls them, so they
        // use the values current at that time, not at construction.
        this.stockMediaProvider = stockMediaFactory.CreateProvider(() => CommandBase.UndoManager!, () => SlideView!);
    }

    public override string Text => Resources.ContentLibraryVideosDotDotDot;

    protected override VideoImportSource ImportSource => VideoImportSource.FromStockMedia;

    protected override async Task<VideoResult?> GetReplacementVideoAsync()
    {
        IEnumerable<VideoResult> videos = await this.stockMediaProvider.GetVideoFilesAsync(false).ConfigureAwait(true);
        // SingleOrDefault throws if the provider returns more than one video.
        return videos.SingleOrDefault();
    }
}
