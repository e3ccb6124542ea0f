/*
 * Puts a video from the content library onto the selected marker panel. The stock media provider
 * returns the picked video files, and only the first is used. The command stops if that file has
 * no path or name, or if the user declines to replace the current video. Otherwise the file is
 * imported through the ribbon movie command as a content-library embed. The first resulting asset
 * is set on the panel with the ContentLibrary source. Visibility is fixed on, and enablement
 * mirrors the ribbon video command.
 */
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.StockMedia;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using UXResources = Zaldaren.Resources.Properties.Resources;
using Resources = Zaldaren.Design.Properties.Resources;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public sealed class ThreeSixtyDegreeMediaMarkerVideoFromContentLibraryCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => Resources.ContentLibraryVideosDotDotDot;

    private readonly IStockMediaProvider stockMediaProvider;

    public override string ToolTipTitle => UXResources.InsertMovieFromFileToolTip;

    public ThreeSixtyDegreeMediaMarkerVideoFromContentLibraryCommand() : this(new StockMediaFactory())
    {

    }

    private ThreeSixtyDegreeMediaMarkerVideoFromContentLibraryCommand(IStockMediaFactory stockMediaFactory)
    {
        // Local functions are passed instead of values, so the provider reads UndoManager and
        // SlideView when it needs them, not once at construction.
        IUndoManager GetUndoManager() => UndoManager;
        SlideView? GetSlideView() => SlideView;
        stockMediaProvider = stockMediaFactory.CreateProvider(GetUndoManager, GetSlideView);
        this.Image = StockResources.GetSharedImage(StockImages.Film);
        Events |= ProjectEvent.CurrentSlideChanged;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        var configuredTaskAwaitable = stockMediaProvider.GetVideoFilesAsync(false).ConfigureAwait(true);
        // Only the first returned file matters; any further selections are ignored.
        var information = (await configuredTaskAwaitable).FirstOrDefault();

        // The checks short-circuit left to right, so the replace confirmation appears only once a
        // file with both a path and a name was returned.
        if (information.VideoFilePath is null || information.DisplayName is null || 
            !RibbonThreeSixtyDegreeMediaMarkerVideoCommand.ConfirmReplace()) return;

        var filePath = (information.VideoFilePath, information.DisplayName);
        // AddVideoAssets takes a sequence of (path, name) pairs, so the single pick is wrapped in
        // a one-element array.
        var listAssets = new [] { filePath };

        var assets = Command.GetCommand<RibbonMovieFromFileCommand>().AddVideoAssets(listAssets, VideoImportSource.UIEmbedContentLibrary, true, true);
        var asset = assets.ToArray().FirstOrDefault();
        // If the import produced no asset, the panel is left unchanged.
        if (asset is not null)
        {
            await Editor!.SetMarkerPanelVideoAsync(asset, MediaSelectionSource.ContentLibrary).ConfigureAwait(true);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = true;
        Enabled = RibbonThreeSixtyDegreeMediaMarkerVideoCommand.AreRibbonCommandsEnabled;
    }
}
