/*
 * Abstract base for the editor's async commands. It gives derived commands static access to the
 * editor, the marker side panel and selection tests, plus the closed-caption media asset of the
 * selected marker. Its OnUpdate makes the command visible and enabled by the default conditions;
 * several derived commands call it and then overwrite Enabled or Checked. It also sends the
 * new-captionable-assets message unless the audio replace command is enabled.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;


using static Zaldaren.Design.AssetMessages;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.View;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;
using ElbeLia.Forms;
using Zaldaren.Windows.Forms.Forms;

using static Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions;
using static Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode;

public abstract class ThreeSixtyDegreeMediaEditorAsyncCommand : AsyncBaseCommand
{
    /// <summary>
    /// Null when there is no slide view or it has no editor, so callers use ?. or rely on their
    /// enabled checks.
    /// </summary>
    protected static ThreeSixtyDegreeMediaEditor Editor => SlideView?.ThreeSixtyDegreeMediaEditor;

    /// <summary>
    /// Null unless the current main form is an exMainForm.
    /// </summary>
    protected static ThreeSixtyDegreeMediaMarkerList MarkerSidePanel => (MainFormBase.Current as exMainForm)?.ThreeSixtyDegreeMediaMarkerListSidePanel;

    /// <summary>
    /// Requires both the editor view and a marker in the formatter context.
    /// </summary>
    protected static bool IsMarkerSelected => View == Zaldaren.Design.Views.ThreeSixtyDegreeMediaEditor && FormatterContext.ThreeSixtyDegreeMediaMarker != null;

    protected static bool IsSelectedMarkerHotspot => Editor?.IsSelectedMarkerHotspot ?? false;

    /// <summary>
    /// Audio takes precedence over video. Returns null when neither is selected, when any link in
    /// the chain is null, or when the asset is not an IMediaAsset.
    /// </summary>
    protected IMediaAsset MediaAsset
    {
        get
        {
            IMediaAsset mediaAsset = null;

            if (IsSelected(Zaldaren.Design.ThreeSixtyDegreeMedia.Model.MediaSelectionType.Audio))
            {
                mediaAsset = Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker)?.CaptionableMediaAsset?.Asset as IMediaAsset;
            }
            else if (IsSelected(Zaldaren.Design.ThreeSixtyDegreeMedia.Model.MediaSelectionType.Video))
            {
                mediaAsset = Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker)?.CaptionableMediaAsset?.Asset as IMediaAsset;
            }

            return mediaAsset;
        }
    }

    protected ThreeSixtyDegreeMediaEditorAsyncCommand() =>
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;

    protected override void OnUpdate()
    {
        Visible = true;

        Enabled = AreDefaultCommandsEnabled;
    }

    /// <summary>
    /// Returns without dispatching while the audio replace command is enabled. Otherwise it sends
    /// one message carrying all given assets, even an empty array.
    /// </summary>
    protected static void DispatchNewCaptionableAssetsImportedMessage(params IMediaAsset[] assets)
    {
        if (RibbonThreeSixtyDegreeMediaMarkerAudioCommand.IsReplaceCommandEnabled)
            return;

        Messages.Dispatch(new NewCaptionableAssetsImported(assets));
    }
}
