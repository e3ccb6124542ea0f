/*
 * Geometry and state for a horizontal scroll bar drawn over a native window given by a handle.
 * TrackBounds is the root measurement, a 21-pixel strip along the bottom of the client area. The
 * arrow and thumb rectangles and the drag-limit check are all derived from it. SetState turns a
 * hit-test code into the shared State, and DraggingPastScrollBounds compares thumb edges with
 * arrow edges to find the ends of the track.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Metro;

internal class MetroHScrollProperties : MetroScrollProperties
{
    protected override WindowStyles WindowStyle
    {
        get
        {
            return WindowStyles.WS_HSCROLL;
        }
    }

    protected override Rectangle TrackBounds
    {
        get
        {
            Rectangle rectangle = this.ClientRectangle;
            // The strip is 21 pixels high at the bottom of the client area. When
            // GetScrollBarDataFromHwnd(Handle, 1) reports Visible, 21 pixels come off the width:
            // from the left if LeftScrollBar is set, otherwise from the right. Example: a 200 by
            // 100 client area gives (0, 79, 200, 21), or (0, 79, 179, 21) when the pixels come off
            // the right.
            rectangle.Y = rectangle.Bottom - 21;
            rectangle.Height = 21;
            if (MetroScrollBarWrapper.GetScrollBarDataFromHwnd(Handle, 1).Visible)
            {
                if (MetroScrollBarWrapper.GetScrollBarInfoFromHwnd(Handle).LeftScrollBar)
                {
                    rectangle.X += 21;
                }
                rectangle.Width -= 21;
            }
            return rectangle;
        }
    }

    protected override Rectangle UpArrowBounds
    {
        get
        {
            Rectangle track = this.TrackBounds;
            // Arrows sit inside a 1-pixel inset and are square unless the track is short, in which
            // case each takes at most half its width. Example: a 179 by 21 track gives 19-pixel
            // arrows, while a 30 by 21 track gives 14-pixel ones so the two never overlap.
            track.Inflate(-1, -1);
            return new Rectangle(track.Left, track.Top, Math.Min(track.Height, track.Width / 2), track.Height);
        }
    }

    protected override Rectangle DownArrowBounds
    {
        get
        {
            Rectangle track = this.TrackBounds;
            track.Inflate(-1, -1);
            return new Rectangle(track.Right - Math.Min(track.Height, track.Width / 2), track.Top, Math.Min(track.Height, track.Width / 2), track.Height);
        }
    }

    protected override Rectangle ThumbBounds
    {
        get
        {
            Rectangle bounds = this.TrackBounds;
            // ThumbPosition is measured from the track's left edge, and the thumb always spans the
            // full track height.
            return new Rectangle(bounds.Left + this.ThumbPosition, bounds.Top, this.ThumbSize, bounds.Height);
        }
    }

    protected override int TrackScrollSize
    {
        get
        {
            return this.Width - 2 * this.ArrowButtonSize.Width;
        }
    }

    protected override void SetState(MetroScrollBarHitTest hitTestCode)
    {
        MetroScrollBarState state = MetroScrollBarState.None;
        switch (hitTestCode)
        {
            case MetroScrollBarHitTest.Left:
                state = MetroScrollBarState.UpArrow;
                break;
            case MetroScrollBarHitTest.Right:
                state = MetroScrollBarState.DownArrow;
                break;
            case MetroScrollBarHitTest.HThumb:
                state = MetroScrollBarState.Thumb;
                break;
            case MetroScrollBarHitTest.HTrack:
                state = MetroScrollBarState.Track;
                break;
            default:
                // Unrecognised codes clear the state and never add Pressed.
                State = MetroScrollBarState.None;
                return;
        }
        // Pressed is added only when the left button alone is down at this moment. Example: HThumb
        // while the left button is held gives Thumb | Pressed.
        State = state | ((System.Windows.Forms.Control.MouseButtons == MouseButtons.Left) ? MetroScrollBarState.Pressed : MetroScrollBarState.None);
    }

    protected override bool DraggingPastScrollBounds(int scrollDelta)
    {
        if (scrollDelta == 0)
        {
            return false;
        }
        if (scrollDelta < 0)
        {
            // The edges must meet exactly. Moving left counts as past the bounds only when the
            // thumb's left edge equals the left arrow's right edge. Moving right counts only when
            // the thumb's right edge equals the right arrow's left edge.
            if (ThumbBounds.Left == this.UpArrowBounds.Right)
            {
                return true;
            }
        }
        if (scrollDelta > 0)
        {
            return ThumbBounds.Right == this.DownArrowBounds.Left;
        }
        return false;
    }

    public MetroHScrollProperties(IntPtr handle)
        : base(handle)
    {
    }
}
