using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Video;
using Zaldaren.Resources;
using ZaldarenProperties = Zaldaren.Resources.Properties.Resources;
using SE = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

/// <summary>
/// Command that attaches a video file picked on this computer to the selected 360-degree media
/// marker.
/// </summary>
public class ThreeSixtyDegreeMediaMarkerVideoFromFileCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected ThreeSixtyDegreeMediaMarkerVideoFromFileCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ImageFileName);
        Events |= ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => SE.VideoFromAndFileDotDotDot;

    public override string ToolTipTitle => ZaldarenProperties.InsertMovieFromFileToolTip;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        string[] files = null;
        // A cancelled file dialog or a declined replace leaves the marker as it is.
        if (!RibbonMovieFromFileCommand.Browse(ref files, false) ||
            !RibbonThreeSixtyDegreeMediaMarkerVideoCommand.ConfirmReplace())
            return;

        // A file that fails to import gives no asset; the importer has warned already.
        if (VideoImporter.AddVideoAssetCore(null, files[0], importSource: VideoImportSource.FromFile) is not { } videoAsset)
            return;

        await Editor.SetMarkerPanelVideoAsync(videoAsset, MediaSelectionSource.LocalFile).ConfigureAwait(true);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = true;
        Enabled = RibbonThreeSixtyDegreeMediaMarkerVideoCommand.AreRibbonCommandsEnabled;
    }
}
