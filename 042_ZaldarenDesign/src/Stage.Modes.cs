using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using WebBrowser = Zaldaren.Windows.Forms.Web.WebBrowser;

namespace Zaldaren.Design;

/// <summary>
/// The stage's modes that the ribbon's toggle commands start and cancel: cropping the selected
/// picture, picking a picture's transparent colour with a click, and the animation painter that
/// gives the shapes clicked next the selected shape's entrance and exit animations. Written from
/// those commands; each mode ends by calling back the command that started it.
/// </summary>
public partial class Stage
{
    private IPictureShape croppedPicture;
    private EventHandler cropEnded;
    private SetTransparentColorEventHandler transparentColorPicked;
    private StageOperationCancelEventHandler modeCancelled;
    private IShape animationPainterSource;

    /// <summary>True while a web object is previewed on the stage.</summary>
    public bool WebObjectPreviewing => Controls.OfType<WebBrowser>().Any();

    /// <summary>
    /// Starts cropping the selected picture; <paramref name="ended"/> is called when the cropping
    /// ends. Returns the picture, or null when no single picture is selected.
    /// </summary>
    public IPictureShape StartCrop(EventHandler ended)
    {
        CancelCrop();
        var picture = FormatterContext.Picture;
        if (picture is null)
        {
            return null;
        }

        croppedPicture = picture;
        cropEnded = ended;
        picture.Cropping = true;
        Mode = StageMode.Cropping;
        Commands.Command.NotifyModeChanged();
        Invalidate();
        return picture;
    }

    /// <summary>Ends the cropping in progress, if any, and tells its command.</summary>
    public void CancelCrop()
    {
        var picture = croppedPicture;
        var ended = cropEnded;
        croppedPicture = null;
        cropEnded = null;
        if (picture is null)
        {
            return;
        }

        picture.Cropping = false;
        ResetMode();
        Invalidate();
        ended?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Starts picking a transparent colour: the next left click on the stage hands the colour
    /// under the mouse to <paramref name="picked"/>, then the mode ends and
    /// <paramref name="cancelled"/> is called (as it is when the picking is cancelled).
    /// </summary>
    public void StartSetTransparentColor(SetTransparentColorEventHandler picked, StageOperationCancelEventHandler cancelled)
    {
        EndPickingModes(true);
        transparentColorPicked = picked;
        modeCancelled = cancelled;
        Mode = StageMode.SetTransparentColor;
        Cursor = Cursors.Cross;
        Commands.Command.NotifyModeChanged();
    }

    /// <summary>Ends the colour picking, if it runs, and tells its command.</summary>
    public void CancelSetTransparentColor()
    {
        if (Mode == StageMode.SetTransparentColor)
        {
            EndPickingModes(true);
        }
    }

    /// <summary>
    /// Starts the animation painter with the selected shape's animations: the shape clicked next
    /// (every shape clicked until it is cancelled, when not <paramref name="once"/>) takes them.
    /// </summary>
    public void StartAnimationPainter(bool once, StageOperationCancelEventHandler cancelled)
    {
        EndPickingModes(true);
        animationPainterSource = FormatterContext.Shapes.FirstOrDefault();
        if (animationPainterSource is null)
        {
            cancelled?.Invoke(this, new StageOperationCancelEventArgs(true));
            return;
        }

        modeCancelled = cancelled;
        Mode = once ? StageMode.AnimationPainterShapeOnce : StageMode.AnimationPainterShapeAlways;
        Commands.Command.NotifyModeChanged();
    }

    /// <summary>Ends the animation painter, if it runs, and tells its command.</summary>
    public void CancelAnimationPainter()
    {
        if (Mode is StageMode.AnimationPainterShapeOnce or StageMode.AnimationPainterShapeAlways)
        {
            EndPickingModes(true);
        }
    }

    /// <summary>
    /// Ends the colour picking or the animation painter and calls back the command that started
    /// it.
    /// </summary>
    private void EndPickingModes(bool cancelled)
    {
        var cancel = modeCancelled;
        modeCancelled = null;
        transparentColorPicked = null;
        animationPainterSource = null;
        if (Mode is StageMode.SetTransparentColor or StageMode.AnimationPainterShapeOnce or StageMode.AnimationPainterShapeAlways)
        {
            Cursor = Cursors.Default;
            ResetMode();
        }

        cancel?.Invoke(this, new StageOperationCancelEventArgs(cancelled));
    }

    /// <summary>
    /// Handles the click that the colour picking or the animation painter waits for; false when
    /// neither runs and the click is the stage's usual one.
    /// </summary>
    private bool HandlePickingClick(MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Left)
        {
            return false;
        }

        if (Mode == StageMode.SetTransparentColor && transparentColorPicked != null)
        {
            Color color;
            using (var bitmap = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height)))
            {
                DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                var x = Math.Min(Math.Max(e.X, 0), bitmap.Width - 1);
                var y = Math.Min(Math.Max(e.Y, 0), bitmap.Height - 1);
                color = bitmap.GetPixel(x, y);
            }

            transparentColorPicked(this, new SetTransparentColorEventArgs(color));
            EndPickingModes(false);
            return true;
        }

        if (Mode is StageMode.AnimationPainterShapeOnce or StageMode.AnimationPainterShapeAlways && animationPainterSource != null)
        {
            var targets = FormatterContext.Shapes.Where(shape => !ReferenceEquals(shape, animationPainterSource)).ToList();
            if (targets.Count > 0)
            {
                var source = animationPainterSource.Animations;
                using (var group = FormatterContext.BeginUndoGrouping(Properties.Resources.PasteAnimationTransactionName))
                {
                    foreach (var target in targets)
                    {
                        group.Add(target);
                        var animations = target.Animations;
                        animations.Entrance = source.Entrance;
                        animations.EntranceLevel = source.EntranceLevel;
                        animations.EntranceDuration = source.EntranceDuration;
                        animations.EntranceDirection = source.EntranceDirection;
                        animations.Exit = source.Exit;
                        animations.ExitLevel = source.ExitLevel;
                        animations.ExitDuration = source.ExitDuration;
                        animations.ExitDirection = source.ExitDirection;
                    }
                }

                if (Mode == StageMode.AnimationPainterShapeOnce)
                {
                    EndPickingModes(false);
                }
            }
        }

        return false;
    }
}
