/*
 * Records a new sound from the microphone and sets it as the selected marker's panel audio. The
 * command first records, then asks for replacement confirmation, then announces the asset as newly
 * imported captionable media. Only after that does the editor assign it with the Microphone
 * source.
 */
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;

using ZaldarenProperties = Zaldaren.Resources.Properties.Resources;
using DesignProperties = Zaldaren.Design.Properties.Resources;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class ThreeSixtyDegreeMediaMarkerAudioRecordCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected ThreeSixtyDegreeMediaMarkerAudioRecordCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Record);
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
    }

    public override string Text => DesignProperties.AndRecordMicDotDotDot;

    public override string ToolTipTitle => ZaldarenProperties.RecordSoundToolTip;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        // A null result from the recording ends the command before any confirmation prompt.
        // Declining the confirmation also ends it, so the marker's audio is left unchanged.
        if (RibbonSoundRecordCommand.RecordSound() is not { } newAudioAsset
            || !RibbonThreeSixtyDegreeMediaMarkerAudioCommand.ConfirmReplace())
            return;

        // The recorded asset is announced as a new captionable import before it is attached to the
        // marker.
        ThreeSixtyDegreeMediaEditorAsyncCommand.DispatchNewCaptionableAssetsImportedMessage(newAudioAsset);

        await ThreeSixtyDegreeMediaEditorAsyncCommand.Editor.SetMarkerPanelAudioAsync(
                newAudioAsset, MediaSelectionSource.Microphone)
            .ConfigureAwait(true);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = true;
        // Visible is always true, and Enabled mirrors the ribbon marker-audio command's shared
        // flag.
        Enabled = RibbonThreeSixtyDegreeMediaMarkerAudioCommand.AreRibbonCommandsEnabled;
    }
}
