/*
 * Replaces the video of the shape held in ChangeableVideoContext with one a subclass supplies.
 * OnExecuteAsync resets the slide view, reads the target and awaits GetReplacementVideoAsync. It
 * then hands the result to RibbonMovieEditorCommand.ReplaceVideoAsset inside one undo group,
 * passing the subclass's ImportSource.
 */
namespace Zaldaren.Design.Commands;

using System.Threading.Tasks;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Video;
using Zaldaren.Model;
using Zaldaren.Undo;
using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

public abstract class ChangeVideoCommand : AsyncBaseCommand
{
    protected ChangeVideoCommand()
    {
        this.Events = ProjectEvent.None;
    }

    public override string ToolTipTitle => string.Empty;

    protected abstract VideoImportSource ImportSource { get; }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        SlideView? slideView = SlideView;
        // The reset comes before the null check, so it happens even when no video is selected.
        slideView?.Reset();
        IVideoShape? videoToChange = ChangeableVideoContext.VideoToChange;
        if (videoToChange is null)
        {
            return;
        }

        VideoResult? replacementVideo = await this.GetReplacementVideoAsync().ConfigureAwait(true);
        // A null result means nothing was picked, and no undo group is opened.
        if (replacementVideo is null)
        {
            return;
        }

        using IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Resources.ReplaceVideoTransactionName);
        RibbonMovieEditorCommand.ReplaceVideoAsset(videoToChange, replacementVideo.Value, undoGroup, this.ImportSource);
    }

    protected abstract Task<VideoResult?> GetReplacementVideoAsync();

    /// <summary>
    /// Sealed and empty, so no subclass can change Enabled or Visible here.
    /// </summary>
    protected sealed override void OnUpdate()
    {
    }
}
