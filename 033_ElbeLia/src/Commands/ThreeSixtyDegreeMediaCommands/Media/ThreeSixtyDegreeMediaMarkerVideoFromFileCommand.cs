using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;

using ZaldarenProperties = Zaldaren.Resources.Properties.Resources;
using DesignProperties = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

/// <summary>
/// Command that attaches a video file picked from disk to the selected 360-degree media marker.
/// </summary>
public class ThreeSixtyDegreeMediaMarkerVideoFromFileCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected ThreeSixtyDegreeMediaMarkerVideoFromFileCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ImageFileName);
        Events |= ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => DesignProperties.VideoFromFileDotDotDot;

    public override string ToolTipTitle => ZaldarenProperties.InsertMovieFromFileToolTip;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        string[] files = null;
        if (!RibbonMovieFromFileCommand.Browse(ref files, false) ||
            !RibbonThreeSixtyDegreeMediaMarkerVideoCommand.ConfirmReplace())
            return;

        // The insert-video command turns the file into a project asset and announces it as captionable.
        if (Command.GetCommand<RibbonMovieFromFileCommand>().AddVideoAssets(files).FirstOrDefault() is not { } videoAsset)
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
