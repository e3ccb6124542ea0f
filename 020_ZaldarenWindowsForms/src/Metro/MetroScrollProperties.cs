/*
 * Drives a custom-drawn scroll bar on a native window handle by turning forwarded mouse messages
 * into WM_VSCROLL or WM_HSCROLL messages sent back to that window. On button-down it reads the
 * hit-test code and records the start point and value in saveLocation and saveValue. It then
 * either steps once and starts a repeat timer, jumps the thumb (Ctrl), or begins a drag. Moves
 * during a drag go through ScrollTo, and button-up finishes the drag, stops the timer and releases
 * capture. Part bounds come from subclasses, and pixel/value conversion uses the current
 * SCROLLINFO.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Runtime.CompilerServices;
using Zaldaren;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Subclasses supply the orientation and part bounds; everything else is derived from them plus
    /// scroll info read from the handle on each access.
    /// </summary>
    internal abstract class MetroScrollProperties : DisposableBase
    {
        protected const int SB_HORZ = 0;
        protected const int SB_VERT = 1;

        private readonly IntPtr handle;
        /// <summary>
        /// True for a combo box drop-down list window; mouse capture is neither taken nor released
        /// for it.
        /// </summary>
        private readonly bool IsComboBox = false;
        /// <summary>
        /// Pointer position at button-down; ScrollTo measures drag distance from it, and the paging
        /// stop test in DoScroll compares the thumb against it.
        /// </summary>
        private Point saveLocation = Point.Empty;
        private Timer timer;
        private MetroScrollBarState state;
        /// <summary>
        /// Current repeat or drag action; ThumbTrack marks a drag in progress, and EndScroll makes
        /// further timer ticks send nothing.
        /// </summary>
        private ScrollEventType scrollEventType;
        /// <summary>
        /// Scroll position at button-down, the base to which ScrollTo adds the drag delta.
        /// </summary>
        private int saveValue;
        /// <summary>
        /// Window that held capture before SetCapture, restored by ReleaseCapture; zero means none
        /// was saved.
        /// </summary>
        private IntPtr saveCapture;

        protected MetroScrollProperties(IntPtr handle)
        {
            this.handle = handle;
            IsComboBox = user32.GetClassName(handle) == "ComboLBox";
        }

        protected abstract WindowStyles WindowStyle { get; }
        protected abstract Rectangle TrackBounds { get; }
        protected abstract Rectangle UpArrowBounds { get; }
        protected abstract Rectangle DownArrowBounds { get; }
        protected abstract Rectangle ThumbBounds { get; }
        protected abstract int TrackScrollSize { get; }
        protected abstract bool DraggingPastScrollBounds(int scrollDelta);
        protected abstract void SetState(MetroScrollBarHitTest hitTestCode);

        protected IntPtr Handle => handle;

        /// <summary>
        /// Queried from the window on every access, so each read within a method asks the handle
        /// again.
        /// </summary>
        public MetroScrollBarData Data => MetroScrollBarWrapper.GetScrollBarDataFromHwnd(Handle, ScrollOrientation == ScrollOrientation.VerticalScroll ? SB_VERT : SB_HORZ);
        public bool Visible => Data is null ? false : Data.Visible;
        /// <summary>
        /// Thumb travel in pixels: bar length minus both arrows (each plus one) minus the thumb,
        /// e.g. 200 - 2*(17+1) - 15 = 149.
        /// </summary>
        public int TrackSize => ScrollOrientation == ScrollOrientation.VerticalScroll ? Height - (2 * (UpArrowBounds.Height + 1)) - ThumbSize : Width - (2 * (UpArrowBounds.Width + 1)) - ThumbSize;
        public int Height => TrackBounds.Height;
        public int Width => TrackBounds.Width;
        internal int TrackVisibleSize => !Visible ? 0 : 21;
        protected Rectangle Location
        {
            get
            {
                RECT r = RECT.Empty;
                user32.GetWindowRect(handle, ref r);
                return (Rectangle)r;
            }
        }
        /// <summary>
        /// Window size minus the scroll bar padding, with its origin at the top-left padding;
        /// Invalidate shifts part bounds by that origin.
        /// </summary>
        protected Rectangle ClientRectangle
        {
            get
            {
                Rectangle r = Location;
                MetroScrollBarInfo info = MetroScrollBarWrapper.GetScrollBarInfoFromHwnd(Handle);
                return Rectangle.FromLTRB(info.Padding.Left, info.Padding.Top, r.Width - info.Padding.Right, r.Height - info.Padding.Bottom);
            }
        }
        protected Size ArrowButtonSize => UpArrowBounds.Size;
        protected int ThumbSize
        {
            get
            {
                int trackSize = TrackScrollSize;
                SCROLLINFO si = ScrollInfo;
                // With no range or no page size, the thumb fills the whole track.
                if ((si.nMax == 0) || (si.nPage == 0))
                    return trackSize;
                // Proportional length clamped to at least 10 px and at most the track, e.g. page
                // 10, range 0..99, track 150 gives 10*150/100 = 15.
                float size = (float)si.nPage * (float)trackSize / (si.nMax - si.nMin + 1);
                return Convert.ToInt32(Math.Min(trackSize, Math.Max(size, 10)));
            }
        }
        private ScrollOrientation ScrollOrientation => WindowStyle == WindowStyles.WS_VSCROLL ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll;
        private SCROLLINFO ScrollInfo => Data.ScrollInfo;
        private float ScrollRatio
        {
            get
            {
                SCROLLINFO si = ScrollInfo;
                // Scroll units per pixel of thumb travel: scrollable range over TrackSize, e.g.
                // range 0..99 with page 10 gives 90/149 ≈ 0.60.
                return (float)(si.nMax - si.nMin - si.nPage + 1) / TrackSize;
            }
        }

        private void SendScrollMessage(ScrollEventType scrollEventType, int pos)
        {
            // The event code and position are packed into wParam; lParam is zero.
            user32.SendMessage(new HandleRef(this, handle), ScrollOrientation == ScrollOrientation.VerticalScroll ? Messages.WM_VSCROLL : Messages.WM_HSCROLL, kernel32.MAKELPARAM((int)scrollEventType, pos), IntPtr.Zero);
        }
        private int PxToValue(int px)
        {
            // Pixels to units, rounded: 30 px at ratio 0.60 gives 18.
            return (int)Math.Round((double)(px * ScrollRatio));
        }
        protected int ValueToPixels(int value)
        {
            return (int)Math.Round((double)(value / ScrollRatio));
        }
        private void ScrollTo(Point point)
        {
            // Drag distance along the bar's axis since button-down, converted to units and added
            // to the starting value, e.g. 30 px from saveValue 45 targets 63.
            int delta = PxToValue(ScrollOrientation == ScrollOrientation.VerticalScroll ? point.Y - saveLocation.Y : point.X - saveLocation.X);
            int pos = saveValue + delta;
            int type = ScrollOrientation == ScrollOrientation.VerticalScroll ? SB_VERT : SB_HORZ;
            SCROLLINFO si = MetroScrollBarWrapper.GetScrollInfoFromHwnd(Handle, type);

            // Clamped to min..max, stored as the track position and written back so the drawn
            // thumb follows the pointer.
            pos = MathEx.Constrain(pos, si.nMin, si.nMax);
            si.nTrackPos = pos;

            MetroScrollBarWrapper.SetScrollInfoFromHwnd(Handle, type, si);
            // No message is sent when the value is unchanged or the subclass reports the drag is
            // past its bounds; the track position is already stored either way.
            if ((si.nPos == pos) || DraggingPastScrollBounds(delta))
                return;

            SendScrollMessage(ScrollEventType.ThumbPosition, pos);
        }
        protected int ThumbPosition
        {
            get
            {
                int trackSize = TrackSize;
                int arrowSize = (ScrollOrientation == ScrollOrientation.VerticalScroll ? ArrowButtonSize.Height : ArrowButtonSize.Width) + 1;

                Rectangle upArrowBounds = UpArrowBounds;
                Rectangle downArrowBounds = DownArrowBounds;

                SCROLLINFO si = ScrollInfo;

                float range = si.nMax - si.nMin - si.nPage + 1;
                float ratio = 0;

                // Fraction of the range already scrolled; a zero range leaves the thumb at the
                // start.
                if (range != 0)
                    ratio = (si.nPos - si.nMin) / range;

                // Offset by arrow size plus one, then kept between the up arrow's end and the
                // point where the thumb meets the down arrow, e.g. 0.5*149 + 18 = 92.5, converted
                // to 92.
                if (ScrollOrientation == ScrollOrientation.VerticalScroll)
                    return Math.Max(upArrowBounds.Bottom + 1, Math.Min(downArrowBounds.Top - ThumbSize - 1, Convert.ToInt32(ratio * trackSize + arrowSize)));
                return Math.Max(upArrowBounds.Right + 1, Math.Min(downArrowBounds.Left - ThumbSize - 1, Convert.ToInt32(ratio * trackSize + arrowSize)));
            }
        }
        protected MetroScrollBarState State
        {
            get
            {
                return state;
            }
            set
            {
                // Only on change, both the previously and newly highlighted parts are repainted so
                // the old highlight is cleared.
                if (state != value)
                {
                    MetroScrollBarState temp = state;
                    state = value;
                    Invalidate(temp);
                    Invalidate(state);
                }
            }
        }
        private void Invalidate(MetroScrollBarState hoverState)
        {
            // Only the part bits count; states other than the arrows and thumb repaint nothing.
            switch (hoverState & MetroScrollBarState.Mask)
            {
                case MetroScrollBarState.UpArrow:
                    Invalidate(UpArrowBounds);
                    break;
                case MetroScrollBarState.DownArrow:
                    Invalidate(DownArrowBounds);
                    break;
                case MetroScrollBarState.Thumb:
                    Invalidate(ThumbBounds);
                    break;
            }
        }
        private void Invalidate(Rectangle bounds)
        {
            Rectangle r = ClientRectangle;
            // Part bounds are shifted by the padding origin; the Frame flag makes the non-client
            // area redraw too.
            bounds.Offset(-r.X, -r.Y);
            RECT rect = (RECT)bounds;
            user32.RedrawWindow(handle, ref rect, IntPtr.Zero, RedrawWindowFlag.Frame | RedrawWindowFlag.Invalidate);
        }

        public bool HitTest(Point p, ref MetroScrollBarHitTest hitTestCode)
        {
            // Points outside the track return false and leave hitTestCode untouched; arrows are
            // tested before the thumb, and the rest of the track counts as track.
            if (TrackBounds.Contains(p))
            {
                if (UpArrowBounds.Contains(p))
                {
                    hitTestCode = ScrollOrientation == ScrollOrientation.VerticalScroll ? MetroScrollBarHitTest.HTVSCROLL_UP_ARROW : MetroScrollBarHitTest.HTHSCROLL_LEFT_ARROW;
                    return true;
                }
                else if (DownArrowBounds.Contains(p))
                {
                    hitTestCode = ScrollOrientation == ScrollOrientation.VerticalScroll ? MetroScrollBarHitTest.HTVSCROLL_DOWN_ARROW : MetroScrollBarHitTest.HTHSCROLL_RIGHT_ARROW;
                    return true;
                }
                else if (ThumbBounds.Contains(p))
                {
                    hitTestCode = ScrollOrientation == ScrollOrientation.VerticalScroll ? MetroScrollBarHitTest.HTVSCROLL_THUMB : MetroScrollBarHitTest.HTHSCROLL_THUMB;
                    return true;
                }
                else
                {
                    hitTestCode = ScrollOrientation == ScrollOrientation.VerticalScroll ? MetroScrollBarHitTest.HTVSCROLL_TRACK : MetroScrollBarHitTest.HTHSCROLL_TRACK;
                    return true;
                }
            }
            return false;
        }

        private void timerScroll(object sender, EventArgs e)
        {
            // Repeats while the button is held; after the first tick the interval is the keyboard
            // repeat rate, e.g. speed 31 gives 32 ms, with Max guarding against zero.
            if ((State & MetroScrollBarState.Down) > 0)
            {
                timer.Interval = 1000 / Math.Max(1, SystemInformation.KeyboardSpeed);
                PerformScroll();
            }
            else
            {
                StopTimer();
            }
        }
        private void PerformScroll()
        {
            DoScroll(scrollEventType);
        }
        private void StartTimer()
        {
            // Created once and reused; only disposal clears it.
            if (timer is null)
            {
                timer = new Timer();
                timer.Tick += timerScroll;
            }
            // Initial delay before repeating: KeyboardDelay 0..3 maps to 250..1000 ms.
            timer.Interval = (SystemInformation.KeyboardDelay + 1) * 250;
            timer.Start();
        }
        private void StopTimer()
        {
            if (!(timer is null))
            {
                timer.Stop();
            }
        }

        public RightToLeft RightToLeft { get; set; }
        private void DoScroll(ScrollEventType type)
        {
            // Right-to-left layout mirrors direction: increments swap with decrements, and First
            // with Last.
            switch (type)
            {
                case ScrollEventType.SmallDecrement:
                    if (RightToLeft == RightToLeft.Yes)
                        type = ScrollEventType.SmallIncrement;
                    break;

                case ScrollEventType.SmallIncrement:
                    if (RightToLeft == RightToLeft.Yes)
                        type = ScrollEventType.SmallDecrement;
                    break;

                case ScrollEventType.LargeDecrement:
                    if (RightToLeft == RightToLeft.Yes)
                        type = ScrollEventType.LargeIncrement;
                    break;

                case ScrollEventType.LargeIncrement:
                    if (RightToLeft == RightToLeft.Yes)
                        type = ScrollEventType.LargeDecrement;
                    break;

                case ScrollEventType.First:
                    if (RightToLeft == RightToLeft.Yes)
                        type = ScrollEventType.Last;
                    break;

                case ScrollEventType.Last:
                    if (RightToLeft == RightToLeft.Yes)
                        type = ScrollEventType.First;
                    break;
            }

            switch (type)
            {
                case ScrollEventType.LargeDecrement:
                    // Paging backward stops once the thumb's leading edge has passed the pressed
                    // point; EndScroll makes later ticks send nothing.
                    if (ThumbPosition < (ScrollOrientation == ScrollOrientation.VerticalScroll ? saveLocation.Y : saveLocation.X))
                    {
                        scrollEventType = ScrollEventType.EndScroll;
                        break;
                    }
                    // Shares the send below, which still passes the large step type held in type.
                    goto case ScrollEventType.SmallDecrement;

                case ScrollEventType.LargeIncrement:
                    // Paging forward stops once the thumb's far edge passes the pressed point.
                    if (ThumbPosition + ThumbSize > (ScrollOrientation == ScrollOrientation.VerticalScroll ? saveLocation.Y : saveLocation.X))
                    {
                        scrollEventType = ScrollEventType.EndScroll;
                        break;
                    }
                    goto case ScrollEventType.SmallDecrement;

                case ScrollEventType.SmallDecrement:
                case ScrollEventType.SmallIncrement:
                case ScrollEventType.ThumbPosition:
                case ScrollEventType.ThumbTrack:
                case ScrollEventType.First:
                case ScrollEventType.Last:
                    // The position argument is zero, so the window acts on the event code alone.
                    SendScrollMessage(type, 0);
                    break;
            }
        }
        internal Point PointToWindow(Point p)
        {
            // Subtracts the window's screen origin; the non-client handlers use it because those
            // messages carry screen coordinates.
            return new Point(p.X - Location.X, p.Y - Location.Y);
        }
        internal void WmLButtonDown(ref Message m)
        {
            LButtonDown(ref m, MessageParameter.ToPoint(m.LParam));
        }
        internal void WmNcLButtonDown(ref Message m)
        {
            LButtonDown(ref m, PointToWindow(MessageParameter.ToPoint(m.LParam)));
        }
        private void LButtonDown(ref Message m, Point clientPos)
        {
            // A repeat left from an earlier press is stopped first.
            StopTimer();

            // Ignored while a press is already in progress.
            if ((State & MetroScrollBarState.Down) == 0)
            {
                SetState((MetroScrollBarHitTest)(int)m.WParam.ToInt64());

                SCROLLINFO info = ScrollInfo;
                Point point = clientPos;
                // Picks the action from orientation, pressed part, thumb position, press point and
                // mouse buttons.
                scrollEventType = MetroScrollBar.TranslateScroll(ScrollOrientation, State, ThumbPosition, point, Control.MouseButtons);
                saveValue = info.nPos;
                saveLocation = point;
                if (State != MetroScrollBarState.None)
                {
                    // With exactly Ctrl held, saveLocation becomes the thumb centre on both axes,
                    // so ScrollTo moves the thumb centre to the press point.
                    if (Control.ModifierKeys == Keys.Control)
                    {
                        saveLocation = new Point(ThumbPosition + ThumbSize / 2, ThumbPosition + ThumbSize / 2);
                        scrollEventType = ScrollEventType.ThumbPosition;
                        ScrollTo(point);
                    }
                    else if (scrollEventType != ScrollEventType.ThumbTrack)
                    {
                        // Steps once immediately; the timer repeats after the keyboard delay.
                        PerformScroll();
                        StartTimer();
                    }

                    MetroScrollBarInfo metroInfo = MetroScrollBarWrapper.GetScrollBarInfoFromHwnd(Handle);
                    // Keeps the stored tracking flag in step with whether a drag started; when it
                    // flips, the track position restarts from the current position.
                    if (metroInfo.ThumbTracking != (scrollEventType == ScrollEventType.ThumbTrack))
                    {
                        if (ScrollOrientation == ScrollOrientation.VerticalScroll)
                            metroInfo.VScroll.ScrollInfo.nTrackPos = metroInfo.VScroll.ScrollInfo.nPos;
                        else
                            metroInfo.HScroll.ScrollInfo.nTrackPos = metroInfo.HScroll.ScrollInfo.nPos;
                        metroInfo.ThumbTracking = (scrollEventType == ScrollEventType.ThumbTrack);
                        MetroScrollBarWrapper.SetScrollBarInfoFromHwnd(Handle, metroInfo);
                    }
                    // Capture routes later moves and the release to this window even off the bar.
                    SetCapture();
                }
            }
        }

        private void SetCapture()
        {
            // Only the first call saves the previous capture holder; combo list windows are
            // skipped.
            if (saveCapture == IntPtr.Zero && !IsComboBox)
                saveCapture = user32.SetCapture(Handle);
        }
        private void ReleaseCapture()
        {
            IntPtr hWnd = user32.GetCapture();
            // Restores the earlier holder only if this window still holds capture.
            if ((Handle == hWnd) && !IsComboBox)
            {
                if (saveCapture != IntPtr.Zero)
                    user32.SetCapture(saveCapture);
                else
                    user32.ReleaseCapture();
                saveCapture = IntPtr.Zero;
            }
            // EndScroll is sent even when no capture was released.
            SendScrollMessage(ScrollEventType.EndScroll, 0);
        }

        internal void WmMouseMove(ref Message m)
        {
            MouseMove(ref m, MessageParameter.ToPoint(m.LParam));
        }
        internal void WmNcMouseMove(ref Message m)
        {
            MouseMove(ref m, PointToWindow(MessageParameter.ToPoint(m.LParam)));
        }
        private void MouseMove(ref Message m, Point clientPos)
        {
            MetroScrollBarHitTest hitTestCode = (MetroScrollBarHitTest)(int)m.WParam.ToInt64();
            // During a drag every move scrolls; otherwise the move only updates hover state.
            if (scrollEventType == ScrollEventType.ThumbTrack)
                ScrollTo(clientPos);
            else
                SetState(hitTestCode);
        }
        internal void WmNcMouseLeave(ref Message m)
        {
            // Clearing state repaints whatever part was highlighted.
            State = MetroScrollBarState.None;
        }

        internal void WmLButtonUp(ref Message m)
        {
            LButtonUp(ref m, MessageParameter.ToPoint(m.LParam));
        }
        internal void WmNcLButtonUp(ref Message m)
        {
            LButtonUp(ref m, PointToWindow(MessageParameter.ToPoint(m.LParam)));
        }
        private void LButtonUp(ref Message m, Point clientPos)
        {
            // A drag ends with a final ThumbPosition scroll to the release point and clears the
            // tracking flag.
            if (scrollEventType == ScrollEventType.ThumbTrack)
            {
                scrollEventType = ScrollEventType.ThumbPosition;
                ScrollTo(clientPos);
                MetroScrollBarInfo info = MetroScrollBarWrapper.GetScrollBarInfoFromHwnd(Handle);
                if (info.ThumbTracking)
                {
                    info.ThumbTracking = false;
                    MetroScrollBarWrapper.SetScrollBarInfoFromHwnd(Handle, info);
                }
            }
            // Clearing the Down bit ends the press; the setter repaints the released part.
            State &= ~MetroScrollBarState.Down;
            scrollEventType = ScrollEventType.EndScroll;
            SetState((MetroScrollBarHitTest)(int)m.WParam.ToInt64());

            StopTimer();
            ReleaseCapture();
        }

        public void Draw(Graphics g, Rectangle bounds)
        {
            // The thumb is painted last so it sits over the track.
            PaintTrack(g, bounds);
            PaintArrowButtons(g, bounds);
            PaintThumb(g, bounds);
        }
        private void PaintTrack(Graphics graphics, Rectangle bounds)
        {
            MetroScrollBarRenderer.DrawTrack(graphics, TrackBounds, ScrollBarState.Normal);
        }
        private void PaintArrowButtons(Graphics graphics, Rectangle bounds)
        {
            MetroScrollBarRenderer.DrawArrowButton(graphics, UpArrowBounds, MetroScrollBar.TranslateUpArrowState(ScrollOrientation, State, true));
            MetroScrollBarRenderer.DrawArrowButton(graphics, DownArrowBounds, MetroScrollBar.TranslateDownArrowState(ScrollOrientation, State, true));
        }
        private void PaintThumb(Graphics graphics, Rectangle bounds)
        {
            Rectangle rect = ThumbBounds;
            int trackSize = TrackScrollSize;
            // The thumb is drawn only when the arrow buttons are square and it fits within
            // TrackScrollSize.
            if (ArrowButtonSize.Height == ArrowButtonSize.Width)
            {
                if (ScrollOrientation == ScrollOrientation.VerticalScroll)
                {
                    if (trackSize >= rect.Height)
                        MetroScrollBarRenderer.DrawVerticalThumb(graphics, rect, MetroScrollBar.TranslateThumbState(State, true));
                }
                else if (trackSize >= rect.Width)
                {
                    MetroScrollBarRenderer.DrawHorizontalThumb(graphics, rect, MetroScrollBar.TranslateThumbState(State, true));
                }
            }
        }

        protected override void DisposeManagedResources()
        {
            // Nulling lets StartTimer build a new timer if called later.
            if (!(timer is null))
            {
                timer.Dispose();
                timer = null;
            }
        }
        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
