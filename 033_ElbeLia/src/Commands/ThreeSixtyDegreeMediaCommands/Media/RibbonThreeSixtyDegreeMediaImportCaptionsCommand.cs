/*
 * Loads a closed-captions file into the audio or video under the selected marker. OnExecute tries
 * audio first and then video. ImportClosedCaptions skips media that does not support imported
 * captions and assigns the asset returned by the shared add-captions import routine. It then
 * raises a shape-selection notification and dispatches ReportIssues. The command is always visible
 * and is enabled only for selected audio or video while no generation is running.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;
using ZaldarenResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class RibbonThreeSixtyDegreeMediaImportCaptionsCommand : RibbonThreeSixtyDegreeMediaCaptionsBaseCommand
{
    public override string Text => ZaldarenResources.Import;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ClosedCaptionsImportToolTip;

    protected RibbonThreeSixtyDegreeMediaImportCaptionsCommand()
    {
        Image = ZaldarenResources.ClosedCaptionImport;
        QuickAccessKey = "D";
        // Refreshes on history changes so the enabled state follows undo and redo.
        Events |= Zaldaren.Design.Commands.ProjectEvent.HistoryChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        if (CommandConditions.IsSelected(MediaSelectionType.Audio))
        {
            ImportClosedCaptions(Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker));
            return;
        }

        if (CommandConditions.IsSelected(MediaSelectionType.Video))
        {
            ImportClosedCaptions(Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker));
        }
    }

    protected override void OnUpdate()
    {
        // base.OnUpdate is not called, so this method alone decides visibility and enablement.
        Visible = true;
        // Either requirement set is enough, audio plus media selected or video plus media
        // selected, and IsNotGenerating must also hold.
        Enabled = (CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsAudioSelected | CommandConditions.Requires.IsMediaSelected)
                   || CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsVideoSelected | CommandConditions.Requires.IsMediaSelected))
                  && IsNotGenerating;
    }

    private static void ImportClosedCaptions<T>(IClosedCaptionedMedia<T>? media) where T : IClosedCaptionedMedia<T>
    {
        // The != true test treats null media and unsupported media alike, so both return here.
        if (media?.SupportsImportedClosedCaptions != true)
        {
            return;
        }

        // Whatever the import routine returns is assigned directly, replacing any existing
        // captions asset.
        media.ClosedCaptionsAsset = RibbonAccessibilityAddCaptionsCommand<T>.ImportClosedCaptions();
        NotifyShapeSelectionChanged();
        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.Project.Messages.ReportIssues());
    }
}
