using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Configuration;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;
using UXResources = Zaldaren.Resources.Properties.Resources;
using SE = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public sealed class ThreeSixtyDegreeMediaMarkerVideoFromMediaLibraryCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => SE.InsertFromMediaLibraryCommandText;
    public override string ToolTipTitle => UXResources.InsertMovieFromFileToolTip;
    
    private readonly IAssetLibraryPresenter assetLibraryPresenter;
    
    public ThreeSixtyDegreeMediaMarkerVideoFromMediaLibraryCommand() : this(ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>())
    {
        
    }
    
    private ThreeSixtyDegreeMediaMarkerVideoFromMediaLibraryCommand(IAssetLibraryPresenter assetLibraryPresenter)
    {
        this.assetLibraryPresenter = assetLibraryPresenter;
        this.Image = StockResources.GetSharedImage(StockImages.FilmXGreenBackground);
        Events |= ProjectEvent.CurrentSlideChanged;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // A cancelled dialog or a non-video asset yields nothing to set, so the command returns
        // before asking to confirm a replace.
        var asset = PromptForAssetInfo()?.Asset;

        if (asset is not IVideoAsset videoAsset ||
            !RibbonThreeSixtyDegreeMediaMarkerVideoCommand.ConfirmReplace()) return;

        await Editor!.SetMarkerPanelVideoAsync(videoAsset, MediaSelectionSource.MediaLibrary).ConfigureAwait(true);
    }

    private AssetInfo? PromptForAssetInfo()
    {
        // When the marker already has a video asset, the library opens in replace mode for that
        // asset; otherwise it opens an insert dialog and takes the first pick.
        if (Editor!.SelectedMarkerMedia?.VideoAsset is { Asset: not null } currentVideo)
        {
            return assetLibraryPresenter.ReplaceVideo(currentVideo.Asset);
        }  
        
        var info = assetLibraryPresenter.InsertVideo();
        // The insert dialog may return null or an empty list; both give null here.
        return info?.FirstOrDefault();
    }
    
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = true;
        Enabled = RibbonThreeSixtyDegreeMediaMarkerVideoCommand.AreRibbonCommandsEnabled;
    }
}
