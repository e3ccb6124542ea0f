/*
 * Geometry and state for a themed vertical scroll bar drawn over the window identified by a
 * handle. TrackBounds places a 21 px track at the right edge, or at the left when native info
 * reports a left scroll bar, and shortens it by 20 px when the horizontal bar is visible. The
 * arrow, thumb and scroll-size values are all derived from TrackBounds. SetState turns a hit-test
 * code into a state with an optional Pressed flag, and DraggingPastScrollBounds stops drags
 * against either end.
 */
using Zaldaren.Runtime.InteropServices;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

internal class MetroVScrollProperties : MetroScrollProperties
{
    protected override WindowStyles WindowStyle
    {
        get { return WindowStyles.WS_VSCROLL; }
    }

    protected override Rectangle TrackBounds
    {
        get
        {
            Rectangle trackRect = ClientRectangle;

            if (!MetroScrollBarWrapper.GetScrollBarInfoFromHwnd(Handle).LeftScrollBar)
            {
                // Unless the native info reports a left scroll bar, the track is moved to the
                // right edge of the client area.
                trackRect.X = trackRect.Right - 21;
            }

            trackRect.Width = 21;

            // make room for bottom scrollbar if required
            if (MetroScrollBarWrapper.GetScrollBarDataFromHwnd(Handle, (int)NativeMethods.ScrollBarConstants.SB_HORZ).Visible)
            {
                // 20 px is removed from the bottom to leave space for the visible horizontal bar.
                trackRect.Height -= 20;
            }

            return trackRect;
        }
    }

    /// <summary>
    /// The 19 px inner width (21 minus the 1 px inset on each side) bounds the arrow height, capped
    /// at half the inner height. A 21x100 track gives a 19x19 arrow; a 21x30 track gives 19x14, so
    /// the two arrows never overlap.
    /// </summary>
    protected override Rectangle UpArrowBounds
    {
        get
        {
            Rectangle bounds = TrackBounds;
            bounds.Inflate(-1, -1);   // left and top border, plus some filling for height % thumbheight > 0

            // native vertical scrollbars have square arrow buttons
            return new Rectangle(bounds.Left, bounds.Top, bounds.Width, Math.Min(bounds.Width, bounds.Height / 2));
        }
    }

    /// <summary>
    /// Same size as the up arrow, anchored to the bottom of the inset track.
    /// </summary>
    protected override Rectangle DownArrowBounds
    {
        get
        {
            Rectangle bounds = TrackBounds;
            bounds.Inflate(-1, -1);

            // native vertical scrollbars have square arrow buttons
            return new Rectangle(
                bounds.Left,
                bounds.Bottom - Math.Min(bounds.Width, bounds.Height / 2),
                bounds.Width,
                Math.Min(bounds.Width, bounds.Height / 2));
        }
    }

    protected override Rectangle ThumbBounds
    {
        get
        {
            Rectangle trackrect = TrackBounds;
            // ThumbPosition is an offset from the top of the track, not from the bottom of the up
            // arrow.
            return new Rectangle(trackrect.Left, trackrect.Top + ThumbPosition, trackrect.Width, ThumbSize);
        }
    }

    /// <summary>
    /// The space left for the thumb to travel after both arrow buttons are subtracted from the
    /// track height.
    /// </summary>
    protected override int TrackScrollSize
    {
        get
        {
            // Uses the height of TrackBounds, not the control's Height.
            return TrackBounds.Height - 2 * ArrowButtonSize.Height;
        }
    }

    protected override void SetState(MetroScrollBarHitTest hitTestCode)
    {
        MetroScrollBarState state = MetroScrollBarState.None;

        switch (hitTestCode)
        {
            case MetroScrollBarHitTest.Up:
                state = MetroScrollBarState.UpArrow;
                break;
            case MetroScrollBarHitTest.Down:
                state = MetroScrollBarState.DownArrow;
                break;
            case MetroScrollBarHitTest.VThumb:
                state = MetroScrollBarState.Thumb;
                break;

            case MetroScrollBarHitTest.VTrack:
                state = MetroScrollBarState.Track;
                break;

            default:
                // An unknown code clears the state without the Pressed flag, even when a button is
                // held.
                State = MetroScrollBarState.None;
                return;
        }

        // Pressed is added only when the left button alone is down; any other combination leaves
        // it off.
        State = state | ((Control.MouseButtons == MouseButtons.Left) ? MetroScrollBarState.Pressed : 0);
    }

    /// <summary>
    /// Returns true when the drag moves toward an end the thumb already touches. A zero delta
    /// always returns false.
    /// </summary>
    protected override bool DraggingPastScrollBounds(int scrollDelta)
    {
        // when dragging scrollbar up and scrollbar is already at top then there's no sense to continue this message posting
        // same thing for down
        if (scrollDelta == 0) return false;
        if (scrollDelta < 0)
        {
            // The thumb top equals the up arrow's bottom only when the thumb is at the top of its
            // travel.
            if (ThumbBounds.Top == UpArrowBounds.Bottom) return true;
        }

        if (scrollDelta > 0)
        {
            // The thumb bottom equals the down arrow's top only when the thumb is at the bottom of
            // its travel.
            return (ThumbBounds.Bottom == DownArrowBounds.Top);
        }
        return false;
    }

    public MetroVScrollProperties(IntPtr handle)
        : base(handle)
    {
    }
}
