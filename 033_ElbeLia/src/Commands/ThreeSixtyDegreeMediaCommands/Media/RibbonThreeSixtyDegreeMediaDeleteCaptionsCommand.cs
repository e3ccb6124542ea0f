/*
 * Removes the closed-captions asset from the audio or video under the editor's selected marker.
 * OnExecute tries audio first and then video, and passes the captioned media to
 * RemoveClosedCaptions. That method clears the asset, raises a shape-selection notification and
 * dispatches a ReportIssues message.
 */
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;
using ZaldarenResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public class RibbonThreeSixtyDegreeMediaDeleteCaptionsCommand : RibbonThreeSixtyDegreeMediaCaptionsBaseCommand
{
    public override string Text => Zaldaren.Design.Properties.Resources.Delete;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ClosedCaptionsDeleteToolTip;

    protected RibbonThreeSixtyDegreeMediaDeleteCaptionsCommand()
    {
        Image = ZaldarenResources.ClosedCaptionDelete;
        QuickAccessKey = "R";
        // Adds history and shape-selection changes to the events this command reacts to, so its
        // state follows undo, redo and selection.
        Events |= Zaldaren.Design.Commands.ProjectEvent.HistoryChanged | Zaldaren.Design.Commands.ProjectEvent.ShapeSelectionChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        if (CommandConditions.IsSelected(MediaSelectionType.Audio))
        {
            RemoveClosedCaptions(Editor?.GetEditableAudio<IClosedCaptionedAudio>(Editor?.SelectedMarker));
            // Returns so that only one media type is handled, even if both the audio and video
            // checks would pass.
            return;
        }

        if (CommandConditions.IsSelected(MediaSelectionType.Video))
        {
            RemoveClosedCaptions(Editor?.GetEditableVideo<IClosedCaptionedVideo>(Editor?.SelectedMarker));
        }
    }

    private static void RemoveClosedCaptions<T>(IClosedCaptionedMedia<T>? media) where T : IClosedCaptionedMedia<T>
    {
        // Media is null when there is no editor or when no matching captioned media comes back for
        // the marker.
        if (media == null)
        {
            return;
        }

        // Clearing the asset removes the captions. The notification and ReportIssues message that
        // follow let dependent state refresh after the change.
        media.ClosedCaptionsAsset = null;
        Zaldaren.Design.Commands.Command.NotifyShapeSelectionChanged();
        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Design.Project.Messages.ReportIssues());
    }
}
