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
/// Command that attaches an audio file picked from disk to the selected 360-degree media marker.
/// </summary>
public class ThreeSixtyDegreeMediaMarkerAudioFromFileCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected ThreeSixtyDegreeMediaMarkerAudioFromFileCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.WinMediaPlayerAdd);
        Events |= ProjectEvent.HistoryChanged;
    }

    public override string Text => DesignProperties.SoundFromAndFileDotDotDot;

    public override string ToolTipTitle => ZaldarenProperties.InsertSoundFromFileToolTip;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        string[] files = null;
        if (!RibbonSoundFromFileCommand.Browse(ref files, false) ||
            !RibbonThreeSixtyDegreeMediaMarkerAudioCommand.ConfirmReplace())
            return;

        if (RibbonSoundFromFileCommand.AddSoundAssets(Project, null, files).FirstOrDefault() is not { } audioAsset)
            return;

        DispatchNewCaptionableAssetsImportedMessage(new IMediaAsset[] { audioAsset });

        await Editor.SetMarkerPanelAudioAsync(audioAsset, MediaSelectionSource.LocalFile).ConfigureAwait(true);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = true;
        Enabled = RibbonThreeSixtyDegreeMediaMarkerAudioCommand.AreRibbonCommandsEnabled;
    }
}
