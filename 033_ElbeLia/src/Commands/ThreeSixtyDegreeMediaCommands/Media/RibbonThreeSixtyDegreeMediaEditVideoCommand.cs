/*
 * Sends the video under the editor's selected marker to the shared editing routine of
 * RibbonMovieEditorCommand. OnExecute and OnUpdate both use the same GetSelectedMarkerVideo
 * lookup, so enablement and execution look at the same video.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;
using StockResources = Zaldaren.Resources.StockResources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media;

public sealed class RibbonThreeSixtyDegreeMediaEditVideoCommand : ThreeSixtyDegreeMediaEditorCommand
{
    public override string Text => Zaldaren.Resources.Properties.Resources.Edit;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.VideoEditorToolTip;

    public RibbonThreeSixtyDegreeMediaEditVideoCommand()
        => Image = StockResources.GetSharedImage(StockImages.Movie_Video);

    protected override void OnExecute(params object[] values)
    {
        var video = GetSelectedMarkerVideo();
        if (video == null)
        {
            // Nothing is edited when no editable video is under the marker or no editor exists.
            return;
        }

        RibbonMovieEditorCommand.EditVideo(video);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The && short-circuits, so CanEditVideo is consulted only after the selection
        // requirements pass.
        Enabled = CommandConditions.AreRequiredCommandsEnabled(CommandConditions.Requires.IsVideoSelected | CommandConditions.Requires.IsMediaSelected)
                  && RibbonMovieEditorCommand.CanEditVideo(GetSelectedMarkerVideo());
        // Shown only when a video was the last thing selected.
        Visible = CommandConditions.IsLastSelected(MediaSelectionType.Video);
    }

    private static RibbonMovieEditorCommand.IEditableVideo? GetSelectedMarkerVideo()
        => Editor?.GetEditableVideo<RibbonMovieEditorCommand.IEditableVideo>(Editor?.SelectedMarker);
}
