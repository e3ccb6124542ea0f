/*
 * Extends the play bar with trim markers. It draws the original and current start and end frames,
 * or the background frame in single-frame mode, as lines with triangular handles and frame
 * numbers, and lets the user drag them. Frame times, frame counts and seeking come from the parent
 * TrimmingHost. A press picks the drag target from the cursor; each move converts the x offset to
 * a frame, clamps it, writes it into ActionData and seeks the host there; release clears the
 * target. Scrubbing is off, and the playhead is drawn only while playing.
 */
namespace Zaldaren.Capture.Controls.FlashbackPreviewControl;

using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Capture.Recording;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;

/// <summary>
/// A specialized play bar for the preview control.
/// </summary>
public sealed class TrimmingPlayBar : PreviewPlayBar
{
    /// <summary>
    /// Create a new instance of the <see cref="TrimmingPlayBar"/> class.
    /// </summary>
    public TrimmingPlayBar()
    {
        // Used to measure and draw the frame numbers, and disposed in Dispose.
        font = (Font)new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SemiBoldFontname, 7, FontStyle.Regular, GraphicsUnit.Point, 1, null, true);
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            font.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The data to drive playback and trimming.
    /// </summary>
    public IActionData? ActionData
    {
        get => actionData;
        set
        {
            // Assigning the same instance skips UpdatePlaybar.
            if (actionData != value)
            {
                actionData = value;
                UpdatePlaybar();
            }
        }
    }

    /// <summary>
    /// Update playback.
    /// </summary>
    public void UpdatePlaybar()
    {
        // This requires a parent TrimmingHost, and it throws if the bar is not
        // hosted in one.
        if (ActionData?.ShowAnimation == true)
        {
            // With ShowAnimation the host shows the start frame; otherwise, including when the
            // data is null, it shows the background frame.
            Host!.Selected = TrimmingHostSelected.StartFrame;
        }
        else
        {
            Host!.Selected = TrimmingHostSelected.SingleFrame;
        }

        // ResetPlayTime seeks the host to that frame through PlayTimeReset. SupportsPlayback is
        // read after Selected is set, so it matches the new mode.
        ResetPlayTime();
        Invalidate();

        SupportsPlayback = Host!.SupportsPlayback;
    }

    /// <summary>
    /// Null when the parent is not a TrimmingHost.
    /// </summary>
    private TrimmingHost? Host => Parent as TrimmingHost;

    /// <inheritdoc />
    protected override int PlaybackStartTime => ActionData is null ? 0 : Host!.FrameAsTime(ActionData.ActionStartFrame);

    /// <inheritdoc />
    protected override int PlaybackEndTime => ActionData is null ? 0 : Host!.FrameAsTime(ActionData.ActionEndFrame);

    /// <inheritdoc />
    protected override void DrawPlaybackTime(Graphics g)
    {
        // dont paint the time.
    }

    /// <inheritdoc />
    protected override void DrawPlaybackMarkers(Graphics g)
    {
        // The base draws the track and the range from PlaybackStartTime to PlaybackEndTime, which
        // here is the trimmed span; the markers are drawn on top of it.
        base.DrawPlaybackMarkers(g);

        // gets the rect for the hanging markers
        var indicatorRect = PlaybackIndicatorRect(DrawRect);
        var originalColor = MetroTheme.ColorTable.TrimmingOriginalPositionColor;
        var inactiveColor = MetroTheme.ColorTable.TrimmingInactivePositionColor;
        var activeColor = MetroTheme.ColorTable.TrimmingActivePositionColor;

        if (ActionData is not null)
        {
            // Single-frame mode shows the original background frame above the track and the
            // current one below it. Otherwise the original start and end sit above and the current
            // ones below, with start active in start-frame mode and end active in any other mode;
            // the active marker is painted last.
            if (Host!.Selected == TrimmingHostSelected.SingleFrame)
            {
                PaintMarker(g, ActionData.OriginalBackgroundFrame, indicatorRect, ContentAlignment.TopLeft, originalColor);
                PaintMarker(g, ActionData.BackgroundFrame, indicatorRect, ContentAlignment.BottomLeft, inactiveColor);
            }
            else
            {
                PaintMarker(g, ActionData.OriginalActionStartFrame, indicatorRect, ContentAlignment.TopLeft, originalColor);
                PaintMarker(g, ActionData.OriginalActionEndFrame, indicatorRect, ContentAlignment.TopRight, originalColor);

                if (Host.Selected == TrimmingHostSelected.StartFrame)
                {
                    PaintMarker(g, ActionData.ActionEndFrame, indicatorRect, ContentAlignment.BottomRight, inactiveColor);
                    PaintMarker(g, ActionData.ActionStartFrame, indicatorRect, ContentAlignment.BottomLeft, activeColor);
                }
                else
                {
                    PaintMarker(g, ActionData.ActionStartFrame, indicatorRect, ContentAlignment.BottomLeft, inactiveColor);
                    PaintMarker(g, ActionData.ActionEndFrame, indicatorRect, ContentAlignment.BottomRight, activeColor);
                }
            }
        }
    }

    private void PaintMarker(Graphics g, int frame, Rectangle indicatorRect, ContentAlignment alignment, Color color)
    {
        // The offset within the track plus the track's left edge gives the marker's x in the
        // control.
        var x = GetMarkerOffset(indicatorRect.Width, frame);
        x += indicatorRect.Left;

        using Pen pen = new(color);

        // paint the hanging line on playback bar
        g.DrawLine(pen, x, indicatorRect.Top, x, indicatorRect.Bottom);

        // paint handle
        PaintHandle(g, frame, indicatorRect, x, alignment, color);
    }

    /// <inheritdoc />
    protected override void DrawPlaybackTimeIndicator(Graphics g)
    {
        // dont draw the time indicator if we are trimming.
        if (!Paused)
        {
            base.DrawPlaybackTimeIndicator(g);
        }
    }

    /// <summary>
    /// Given the playbar rectangle hanging marker will measure,create the handle to display the 
    /// current frame 
    /// </summary>
    private void PaintHandle(Graphics g, int frame, Rectangle indicatorRect, int x, ContentAlignment alignment, Color color)
    {
        var handlePoints = GetHandlePts(x, indicatorRect, alignment);
        var textRect = GetTextRect(g, frame.ToString(), x, indicatorRect, alignment);

        using Brush brush = new SolidBrush(color);

        // draw a solid triangle at the hanging marker for handle
        g.FillPolygon(brush, handlePoints);

        // draw text that records the current frame
        gdi32.DrawText(g, frame.ToString(), font, color, textRect, DrawTextFlags.VerticalCenter | DrawTextFlags.SingleLine);
    }

    /// <summary>
    /// Gets the rect that frame numbers are rendered into based on the x, and text measured by <see cref="Graphics"/> 
    /// </summary>
    private Rectangle GetTextRect(Graphics g, string text, int x, Rectangle indicatorRect, ContentAlignment alignment)
    {
        var textSize = TextRenderer.MeasureText(g, text, font);
        // The width is replaced by the GDI measurement, while the height from TextRenderer is
        // kept.
        textSize.Width = gdi32.GetTextWidth(g, text, font, 1000);

        var width = textSize.Width;
        var height = textSize.Height;

        // Left alignments put the text so it ends at x, and right alignments so it starts at x.
        // Top text sits 6 px above the track, the handle's height, and bottom text 6 px below it.
        switch (alignment)
        {
            case ContentAlignment.TopLeft:
                return new Rectangle(x - width, indicatorRect.Top - (height + 6), width, height);
            case ContentAlignment.TopRight:
                return new Rectangle(x, indicatorRect.Top - (height + 6), width, height);
            case ContentAlignment.BottomLeft:
                return new Rectangle(x - width, indicatorRect.Bottom + 6, width, height);
            case ContentAlignment.BottomRight:
                return new Rectangle(x, indicatorRect.Bottom + 6, width, height);
            default:
                throw new ArgumentOutOfRangeException("alignment");
        }
    }

    /// <summary>
    /// Gets the 3 points that create the handle based on the x for the hanging marker, the y from
    /// the indicator rect, and the alignment.
    /// </summary>
    private Point[] GetHandlePts(int x, Rectangle indicatorRect, ContentAlignment alignment)
    {
        // Each handle is a right triangle with 6 px legs. Its vertical leg lies on the marker line
        // and runs away from the track; left-hand handles start one pixel to the right of the
        // marker.
        switch (alignment)
        {
            case ContentAlignment.TopLeft: // \/|
                x++;
                return new[] { new Point(x, indicatorRect.Top), new Point(x, indicatorRect.Top - 6), new Point(x - 6, indicatorRect.Top - 6) };
            case ContentAlignment.TopRight: // \/
                // --| x
                return new[] { new Point(x, indicatorRect.Top), new Point(x, indicatorRect.Top - 6), new Point(x + 6, indicatorRect.Top - 6) };
            case ContentAlignment.BottomLeft: // /\|
                x++;
                return new[] { new Point(x, indicatorRect.Bottom), new Point(x, indicatorRect.Bottom + 6), new Point(x - 6, indicatorRect.Bottom + 6) };
            case ContentAlignment.BottomRight: // /\
                return new[] { new Point(x, indicatorRect.Bottom), new Point(x, indicatorRect.Bottom + 6), new Point(x + 6, indicatorRect.Bottom + 6) };
            default:
                throw new ArgumentOutOfRangeException("alignment");
        }
    }

    /// <summary>
    /// Maps a track offset to a frame in proportion to Host.Frames: on a 300 px track with 900
    /// frames, x 100 gives frame 300.
    /// </summary>
    private int PointToFrame(int totalWidth, int x)
    {
        if (Host is null)
        {
            return 0;
        }

        var totalFrames = Host.Frames;
        var ratio = x / (float)totalWidth;
        var frameNumber = Math.Round(totalFrames * ratio);
        return (int)frameNumber;
    }

    /// <summary>
    /// Goes through time, not frame count: offset = width × FrameAsTime(frame) / TotalTime,
    /// rounded. At 30 fps, frame 150 is 5000 ms; with TotalTime 20000 and a 400 px track that is
    /// 100 px. PointToFrame goes back through the frame count instead.
    /// </summary>
    private int GetMarkerOffset(int totalWidth, int frame)
    {
        if (Host is null)
        {
            return 0;
        }

        double secondsToFrame = Host.FrameAsTime(frame) / (float)TotalTime;
        var x = Math.Round(totalWidth * secondsToFrame);
        return (int)x;
    }

    /// <inheritdoc />
    protected override bool SupportsScrubbing => false;

    /// <inheritdoc />
    protected override void OnMouseDown(MouseEventArgs e)
    {
        // The base handles only the play button here, since scrubbing is off. The drag target is
        // fixed at the press, for any button, and the host stays muted until release.
        base.OnMouseDown(e);
        cachedDragType = GetDragType();

        if (Host is not null)
        {
            Host.Mute(true);
        }
    }

    /// <inheritdoc />
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // Moves drag only while a target is cached; hover feedback comes from the Cursor override.
        if (cachedDragType is not DragType.None)
        {
            PerformMarkerDrag(e.Location, cachedDragType);
        }
    }

    private void PerformMarkerDrag(Point mousePosition, DragType cachedDragType)
    {
        var indicatorRect = PlaybackIndicatorRect(DrawRect);
        // Compares the marker's current pixel offset with the mouse's offset into the track, and
        // writes a new frame only when they differ, so moves within the same pixel do not seek
        // again.
        var oldPosition = GetOldPosition(cachedDragType);
        var newPosition = mousePosition.X - indicatorRect.X;

        if (oldPosition != newPosition)
        {
            SetNewPosition(cachedDragType, newPosition);
            Invalidate();
        }
    }

    private void SetNewPosition(DragType dragType, int newx)
    {
        if (Host is null)
        {
            return;
        }

        var indicatorRect = PlaybackIndicatorRect(DrawRect);
        var totalWidth = indicatorRect.Width;

        // The clamps keep start in 0..end-1, end in start+1..Frames and the background frame in
        // 0..Frames. For example, with end at 120, dragging start past it gives 119.
        switch (dragType)
        {
            case DragType.StartFrame:
                ActionData.ActionStartFrame = MathEx.Constrain(PointToFrame(totalWidth, newx), 0, ActionData.ActionEndFrame - 1);
                break;
            case DragType.EndFrame:
                ActionData.ActionEndFrame = MathEx.Constrain(PointToFrame(totalWidth, newx), ActionData.ActionStartFrame + 1, Host.Frames);
                break;
            case DragType.BackgroundFrame:
                ActionData.BackgroundFrame = MathEx.Constrain(PointToFrame(totalWidth, newx), 0, Host.Frames);
                break;
        }

        // Seeks the host to the frame just written, so the player shows the marker being dragged.
        UpdatePlayerFrame(dragType);
    }

    private void UpdatePlayerFrame(DragType dragType)
    {
        if (Host is null)
        {
            return;
        }

        switch (dragType)
        {
            case DragType.StartFrame:
                Host.GotoFrame(ActionData.ActionStartFrame);
                break;
            case DragType.EndFrame:
                Host.GotoFrame(ActionData.ActionEndFrame);
                break;
            case DragType.BackgroundFrame:
                Host.GotoFrame(ActionData.BackgroundFrame);
                break;
        }
    }

    private int GetOldPosition(DragType cachedDragType)
    {
        var indicatorRect = PlaybackIndicatorRect(DrawRect);
        var totalWidth = indicatorRect.Width;

        switch (cachedDragType)
        {
            case DragType.StartFrame:
                return GetMarkerOffset(totalWidth, ActionData.ActionStartFrame);
            case DragType.EndFrame:
                return GetMarkerOffset(totalWidth, ActionData.ActionEndFrame);
            case DragType.BackgroundFrame:
                return GetMarkerOffset(totalWidth, ActionData.BackgroundFrame);
            default:
                return 0;
        }
    }

    /// <inheritdoc />
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // Clearing the target ends the drag, and the unmute pairs with the mute on press.
        cachedDragType = DragType.None;

        if (Host is not null)
        {
            Host.Mute(false);
        }
    }

    /// <summary>
    /// Hit boxes are 7 px wide on the track. The start box ends at the marker, covering x-6 to x;
    /// the end box spans x-1 to x+5, on the side its handle hangs. The background box is placed
    /// like the start box.
    /// </summary>
    private Rectangle StartFrameRect
    {
        get
        {
            var rect = PlaybackIndicatorRect(DrawRect);
            return new Rectangle(GetMarkerOffset(rect.Width, ActionData is null ? 0 : ActionData.ActionStartFrame) + rect.X - 6, rect.Y, 7, rect.Height);
        }
    }

    private Rectangle EndFrameRect
    {
        get
        {
            var indicatorRect = PlaybackIndicatorRect(DrawRect);
            return new Rectangle(GetMarkerOffset(indicatorRect.Width, ActionData is null ? 0 : ActionData.ActionEndFrame) + indicatorRect.X - 1, indicatorRect.Y, 7, indicatorRect.Height);
        }
    }

    private Rectangle BackgroundFrameRect
    {
        get
        {
            var indicatorRect = PlaybackIndicatorRect(DrawRect);
            return new Rectangle(GetMarkerOffset(indicatorRect.Width, ActionData is null ? 0 : ActionData.BackgroundFrame) + indicatorRect.X - 6, indicatorRect.Y, 7, indicatorRect.Height);
        }
    }

    /// <summary>
    /// Uses the live cursor position, not the event's. Start wins where the start and end boxes
    /// overlap. Without animation only the background marker is hit-tested, and null data falls
    /// into that branch with frame 0.
    /// </summary>
    private DragType GetDragType()
    {
        var pt = PointToClient(Cursor.Position);

        if (ActionData is not null && ActionData.ShowAnimation)
        {
            if (StartFrameRect.Contains(pt))
            {
                return DragType.StartFrame;
            }

            if (EndFrameRect.Contains(pt))
            {
                return DragType.EndFrame;
            }
        }
        else if (BackgroundFrameRect.Contains(pt))
        {
            return DragType.BackgroundFrame;
        }

        return DragType.None;
    }

    /// <inheritdoc />
    public override Cursor Cursor
    {
        // Shows the resize cursor whenever the pointer is over a draggable marker; setting passes
        // straight through to the base.
        get => GetDragType() is DragType.None ? base.Cursor : Cursors.SizeWE;
        set => base.Cursor = value;
    }

    private enum DragType
    {
        None,
        StartFrame,
        EndFrame,
        BackgroundFrame
    }

    #region Private Fields

    private readonly Font font;
    private IActionData? actionData;
    /// <summary>
    /// None outside a press: set on mouse down and cleared on mouse up.
    /// </summary>
    private TrimmingPlayBar.DragType cachedDragType;

    #endregion
}
