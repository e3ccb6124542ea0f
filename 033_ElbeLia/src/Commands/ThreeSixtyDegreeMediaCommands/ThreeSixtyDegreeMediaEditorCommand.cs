/*
 * Synchronous counterpart of the async editor command base, deriving from BaseCommand. It has the
 * same static editor, side panel and selection helpers, the same MediaAsset lookup and the same
 * default OnUpdate, but no message-dispatch helper.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.View;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Forms;
using Zaldaren.Windows.Forms.Forms;

using static Zaldaren.Design.ThreeSixtyDegreeMedia.CommandConditions;
using static Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditorMode;

public abstract class ThreeSixtyDegreeMediaEditorCommand : BaseCommand
{
    /// <summary>
    /// Null when no slide view or editor exists.
    /// </summary>
    protected static ThreeSixtyDegreeMediaEditor Editor => SlideView?.ThreeSixtyDegreeMediaEditor;

    protected static ThreeSixtyDegreeMediaMarkerList MarkerSidePanel => (MainFormBase.Current as exMainForm)?.ThreeSixtyDegreeMediaMarkerListSidePanel;

    /// <summary>
    /// True only in the editor view with a marker in the formatter context.
    /// </summary>
    protected static bool IsMarkerSelected => View == Zaldaren.Design.Views.ThreeSixtyDegreeMediaEditor && FormatterContext.ThreeSixtyDegreeMediaMarker != null;

    /// <summary>
    /// False rather than null when there is no editor.
    /// </summary>
    protected static bool IsSelectedMarkerHotspot => Editor?.IsSelectedMarkerHotspot ?? false;

    protected IMediaAsset MediaAsset
    {
        get
        {
            IMediaAsset mediaAsset = null;

            // An audio selection is looked up first; the video lookup runs only when that test
            // fails.
            if (IsSelected(Zaldaren.Design.ThreeSixtyDegreeMedia.Model.MediaSelectionType.Audio))
            {
                // The as cast yields null when the asset is not an IMediaAsset, as does any null
                // link before it.
                mediaAsset = Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker)?.CaptionableMediaAsset?.Asset as IMediaAsset;
            }
            else if (IsSelected(Zaldaren.Design.ThreeSixtyDegreeMedia.Model.MediaSelectionType.Video))
            {
                mediaAsset = Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker)?.CaptionableMediaAsset?.Asset as IMediaAsset;
            }

            return mediaAsset;
        }
    }

    protected ThreeSixtyDegreeMediaEditorCommand() =>
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;

    protected override void OnUpdate()
    {
        // Always visible and enabled by the default command conditions; derived classes may
        // overwrite this after calling base.
        Visible = true;

        Enabled = AreDefaultCommandsEnabled;
    }
}
