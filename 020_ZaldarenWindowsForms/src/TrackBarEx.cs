/*
 * Replaces the native trackbar's look with owner-drawn channel, thumb and tick marks, and lets the
 * parent's background show through. WndProc handles the reflected NM_CUSTOMDRAW notification at
 * the prepaint stage, draws everything itself, and tells the native control to skip its own
 * drawing. With visual styles on, theme parts are drawn; otherwise a classic bevelled thumb is
 * built from lines and a polygon. The mouse handlers, WM_LBUTTONDOWN and WM_CAPTURECHANGED keep
 * the mousedown flag, which picks the pressed look. Horizontal bars also swap the Up and Down keys
 * before the native control sees them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using CustomDrawReturnFlags = Zaldaren.Runtime.InteropServices.CDRF;
using Zaldaren.Windows.Forms.VisualStyles;
using user32 = Zaldaren.Runtime.InteropServices.user32;

namespace Zaldaren.Windows.Forms;

public sealed class TrackBarEx : TrackBar
{
    /// <summary>
    /// Win32 message sent when a window loses mouse capture; its LParam carries the handle of the
    /// window that gains it.
    /// </summary>
    private const int WM_CAPTURECHANGED = 0x0215;
    /// <summary>
    /// Message number under which WinForms sends a parent's WM_NOTIFY back to the child control
    /// that raised it.
    /// </summary>
    private const int WM_REFLECT_NOTIFY = 0x204E;
    /// <summary>
    /// Notification code the native trackbar sends at each custom-draw stage.
    /// </summary>
    private const int NM_CUSTOMDRAW = -12;

    /// <summary>
    /// True while the left button was pressed over the thumb and not yet released or lost to
    /// another window's capture.
    /// </summary>
    private bool mousedown;

    /// <summary>
    /// Owned by this control and disposed with it in Dispose.
    /// </summary>
    internal Bitmap thumbbmp;
    /// <summary>
    /// A disabled control never shows a pressed thumb, even if mousedown is still set.
    /// </summary>
    private bool ThumbDown => Enabled && mousedown;

    private Rectangle ThumbRect
    {
        get
        {
            // TBM_GETTHUMBRECT fills this rectangle with the thumb's bounds in client coordinates.
            RECT rc = new(0, 0, 0, 0);
            user32.SendMessage(Handle, Messages.TBM_GETTHUMBRECT, IntPtr.Zero, ref rc);
            return rc;
        }
    }

    private bool ThumbHover
    {
        get
        {
            // The current cursor position is turned into client coordinates so it can be tested
            // against the thumb's client rectangle.
            var rcThumb = ThumbRect;
            var pt = PointToClient(MousePosition);
            return Enabled && rcThumb.Contains(pt);
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // A press counts only if it is the left button and lands on the thumb; clicks on the
        // channel leave mousedown false.
        mousedown = ThumbHover && (e.Button == MouseButtons.Left);
        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // Any button release clears the pressed state, whichever button it was.
        mousedown = false;
        base.OnMouseUp(e);
    }

    protected override void WndProc(ref Message m)
    {
        // The flag is set here, before the native control handles the click, so the pressed look
        // is in place when that click triggers a repaint.
        if (
            m.Msg == Constants.WM_LBUTTONDOWN)
        {
            mousedown = ThumbHover;
        }
        else if (m.Msg == Constants.WM_KEYDOWN && Orientation == Orientation.Horizontal)
        {
            // For a horizontal bar Up is handed on as Down and Down as Up; every other key passes
            // through unchanged.
            Keys key = (Keys)m.WParam.ToInt64();
            switch (key)
            {
                case Keys.Up:
                    m.WParam = (IntPtr)Keys.Down;
                    break;
                case Keys.Down:
                    m.WParam = (IntPtr)Keys.Up;
                    break;
            }
        }
        else if (m.Msg == Constants.WM_ERASEBKGND)
        {
            RECT rcClient;
            rcClient = new RECT();
            // The client rectangle is moved into the parent's coordinates so it matches the parent
            // area behind this control.
            user32.GetClientRect(m.HWnd, ref rcClient);
            rcClient.Offset(Left, Top);
            using (Graphics g = Graphics.FromHdcInternal(m.WParam))
            {
                // Shifting the origin by minus the control's position makes the parent paint its
                // background at the right offset inside this control's device context.
                g.TranslateTransform(-Left, -Top);
                using (PaintEventArgs pea = new PaintEventArgs(g, rcClient))
                {
                    InvokePaintBackground(Parent, pea);
                }
            }

            // A nonzero result tells Windows the background is already erased, so the native
            // default erase is skipped.
            m.Result = new IntPtr(1);
            return;
        }
        else if (m.Msg == WM_CAPTURECHANGED)
        {
            // Capture taken by another window ends the press; capture moving back to this same
            // window keeps it.
            if (m.LParam != Handle)
            {
                mousedown = false;
            }
        }
        else if (m.Msg == WM_REFLECT_NOTIFY)
        {
            // The result is zeroed first; notifications that are not this control's own prepaint
            // fall through to base.WndProc.
            m.Result = IntPtr.Zero;
            NMHDR hdr = (NMHDR)m.GetLParam(typeof(NMHDR));
            if (hdr.code == NM_CUSTOMDRAW && hdr.hwndFrom == Handle)
            {
                NMCUSTOMDRAW cdraw = (NMCUSTOMDRAW)m.GetLParam(typeof(NMCUSTOMDRAW));
                // All drawing happens in the prepaint stage; later stages are never reached
                // because CDRF_SKIPDEFAULT is returned below.
                if (cdraw.dwDrawStage == (int)CustomDrawStage.Prepaint)
                {
                    using (Graphics g = Graphics.FromHdc(cdraw.hdc))
                    {
                        if (Theme.ThemesEnabled)
                        {
                            RECT rcClient = new RECT(0, 0, 0, 0);
                            user32.SendMessage(
                                Handle,
                                Messages.TBM_GETCHANNELRECT,
                                IntPtr.Zero,
                                ref rcClient);
                            // Some vertical bars report the channel as if it were horizontal. The
                            // width and height are swapped around the top-left corner, then
                            // shifted 2 right and 2 up; a 100×4 channel at (10,20) becomes 4×100
                            // at (12,18).
                            if (
                            Orientation == Orientation.Vertical && rcClient.Width > rcClient.Height)
                            {
                                rcClient = new RECT(
                                    rcClient.Left,
                                    rcClient.Top,
                                    rcClient.Left + rcClient.Height,
                                    rcClient.Top + rcClient.Width);
                                rcClient.Offset(2, -2);
                            }

                            // The channel is drawn with the track part matching the orientation
                            // before the thumb is drawn on top of it.
                            ThemedElementDetails deTrack = Theme.GetElementDetails(
                                Orientation == Orientation.Horizontal
                                    ? ThemedTrackBar.Track
                                    : ThemedTrackBar.TrackVert);
                            Theme.DrawElement(cdraw.hdc, deTrack, rcClient);

                            RECT rcT = new RECT(0, 0, 0, 0);
                            user32.SendMessage(
                                Handle,
                                Messages.TBM_GETTHUMBRECT,
                                IntPtr.Zero,
                                ref rcT);
                            // The base thumb part depends on orientation and on which side the
                            // ticks are; with ticks on both or neither side the plain Normal parts
                            // are used.
                            ThemedTrackBar state = ThemedTrackBar.ThumbNormal;
                            if (Orientation == Orientation.Horizontal)
                            {
                                if (TickStyle == TickStyle.BottomRight)
                                {
                                    state = ThemedTrackBar.ThumbBottomNormal;
                                }
                                else if (TickStyle == TickStyle.TopLeft)
                                {
                                    state = ThemedTrackBar.ThumbTopNormal;
                                }
                            }
                            else
                            {
                                state = ThemedTrackBar.ThumbVertNormal;
                                if (TickStyle == TickStyle.BottomRight)
                                {
                                    state = ThemedTrackBar.ThumbRightNormal;
                                }
                                else if (TickStyle == TickStyle.TopLeft)
                                {
                                    state = ThemedTrackBar.ThumbLeftNormal;
                                }
                            }

                            // The code expects each thumb's disabled, pressed and hover parts to
                            // sit 4, 2 and 1 places after its Normal part in ThemedTrackBar.
                            // Disabled and pressed can add up to 6; hover applies only when the
                            // thumb is not pressed.
                            if (!Enabled)
                            {
                                state += 4;
                            }

                            if (ThumbDown)
                            {
                                state += 2;
                            }
                            else if (ThumbHover)
                            {
                                state++;
                            }

                            deTrack = Theme.GetElementDetails(state);
                            Theme.DrawElement(cdraw.hdc, deTrack, rcT);
                            // Tick marks are drawn in the classic style even with themes on. The
                            // two end ticks, half a thumb in from each channel end, are longer (3
                            // pixels); interior positions come from TBM_GETTICPOS by index, and
                            // negative positions are skipped.
                            int n = (int)(IntPtr)user32.SendMessage(Handle, Messages.TBM_GETNUMTICS, IntPtr.Zero, IntPtr.Zero);
                            int iPos;
                            if (Orientation == Orientation.Horizontal)
                            {
                                // Ticks sit 2 pixels below the thumb's bottom edge.
                                int y = rcT.Bottom + 2;
                                g.DrawLine(SystemPens.ControlDark, rcClient.Left + rcT.Width / 2, y, rcClient.Left + rcT.Width / 2, y + 3);
                                for (int i = 0; i < n - 1; i++)
                                {
                                    iPos = (int)(IntPtr)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, (IntPtr)i, IntPtr.Zero);
                                    if (iPos > -1)
                                    {
                                        g.DrawLine(SystemPens.ControlDark, iPos, y, iPos, y + 2);
                                    }
                                }

                                g.DrawLine(SystemPens.ControlDark, rcClient.Right - rcT.Width / 2, y, rcClient.Right - rcT.Width / 2, y + 3);
                            }
                            else
                            {
                                // For vertical bars the ticks sit 2 pixels right of the thumb.
                                int x = rcT.Right + 2;
                                g.DrawLine(SystemPens.ControlDark, x, rcClient.Top + rcT.Height / 2, x + 3, rcClient.Top + rcT.Height / 2);
                                for (int i = 0; i < n - 1; i++)
                                {
                                    iPos = (int)(IntPtr)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, (IntPtr)i, IntPtr.Zero);
                                    if (iPos > -1)
                                    {
                                        g.DrawLine(SystemPens.ControlDark, x, iPos, x + 2, iPos);
                                    }
                                }

                                g.DrawLine(SystemPens.ControlDark, x, rcClient.Bottom - rcT.Height / 2, x + 3, rcClient.Bottom - rcT.Height / 2);
                            }
                        }
                        else
                        {
                            RECT rcClient = new RECT(0, 0, 0, 0);
                            user32.SendMessage(
                                Handle,
                                Messages.TBM_GETCHANNELRECT,
                                IntPtr.Zero,
                                ref rcClient);
                            if (
                            Orientation == Orientation.Vertical && rcClient.Width > rcClient.Height)
                            {
                                rcClient = new RECT(
                                    rcClient.Left,
                                    rcClient.Top,
                                    rcClient.Left + rcClient.Height,
                                    rcClient.Top + rcClient.Width);
                                rcClient.Offset(2, -2);
                            }

                            // Without themes the channel is a sunken pushed-button frame.
                            ControlPaint.DrawButton(g, rcClient, ButtonState.Pushed);
                            RECT rcT = new RECT(0, 0, 0, 0);
                            user32.SendMessage(
                                Handle,
                                Messages.TBM_GETTHUMBRECT,
                                IntPtr.Zero,
                                ref rcT);
                            // Light lines on the top and left and dark lines on the right give the
                            // classic raised thumb, with a point 5 pixels tall at the bottom.
                            g.DrawLine(SystemPens.ControlLightLight, rcT.Left, rcT.Top, rcT.Right - 1, rcT.Top);
                            g.DrawLine(SystemPens.ControlLightLight, rcT.Left, rcT.Top, rcT.Left, rcT.Bottom - 5);
                            g.DrawLine(SystemPens.ControlLightLight, rcT.Left, rcT.Bottom - 5, rcT.Left + 4, rcT.Bottom - 1);
                            g.DrawLine(SystemPens.ControlDarkDark, rcT.Right - 1, rcT.Top, rcT.Right - 1, rcT.Bottom - 5);
                            g.DrawLine(SystemPens.ControlDarkDark, rcT.Right - 1, rcT.Bottom - 5, rcT.Right - 6, rcT.Bottom);
                            g.DrawLine(SystemPens.ControlDark, rcT.Right - 2, rcT.Top + 1, rcT.Right - 2, rcT.Bottom - 5);
                            g.DrawLine(SystemPens.ControlDark, rcT.Right - 2, rcT.Bottom - 5, rcT.Right - 6, rcT.Bottom - 1);
                            // This polygon traces the thumb's inside, one pixel within the bevel
                            // lines, and follows the same pointed bottom so the fill does not
                            // cover the edges.
                            using (GraphicsPath path = new GraphicsPath(new[]
                                                       {
                                                           new Point(rcT.Left + 1, rcT.Top + 1),
                                                           new Point(rcT.Right - 2, rcT.Top + 1),
                                                           new Point(rcT.Right - 2, rcT.Bottom - 5),
                                                           new Point(rcT.Left + 5, rcT.Bottom - 1),
                                                           new Point(rcT.Left + 4, rcT.Bottom - 1),
                                                           new Point(rcT.Left + 1, rcT.Bottom - 5),
                                                           new Point(rcT.Left + 1, rcT.Top + 1)
                                                       },
                                                       new byte[]
                                                       {
                                                           (byte)PathPointType.Start,
                                                           (byte)PathPointType.Line,
                                                           (byte)PathPointType.Line,
                                                           (byte)PathPointType.Line,
                                                           (byte)PathPointType.Line,
                                                           (byte)PathPointType.Line,
                                                           (byte)PathPointType.Line
                                                       },
                                                       FillMode.Winding))
                            {
                                using (Region rgn = new Region(path))
                                {
                                    g.FillRegion(SystemBrushes.Control, rgn);
                                    // A 50% hatch over the plain fill marks a pressed or disabled
                                    // thumb.
                                    if (ThumbDown || !Enabled)
                                    {
                                        using (HatchBrush brush = new HatchBrush(
                                                   HatchStyle.Percent50,
                                                   SystemColors.Control,
                                                   SystemColors.ControlLightLight))
                                        {
                                            g.FillRegion(brush, rgn);
                                        }
                                    }

                                    int n = (int)(IntPtr)user32.SendMessage(Handle, Messages.TBM_GETNUMTICS, IntPtr.Zero, IntPtr.Zero);
                                    if (Orientation == Orientation.Horizontal)
                                    {
                                        int y = rcT.Bottom + 2;
                                        // Tick positions here are shifted one pixel left compared
                                        // with the themed branch; the right end tick has no such
                                        // shift.
                                        g.DrawLine(Pens.Black, rcClient.Left + rcT.Width / 2 - 1, y, rcClient.Left + rcT.Width / 2 - 1, y + 3);
                                        for (int i = 0; i < n - 1; i++)
                                        {
                                            int iPos =
                                                (int)(IntPtr)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, (IntPtr)i, IntPtr.Zero);
                                            if (iPos > -1)
                                            {
                                                g.DrawLine(Pens.Black, iPos - 1, y, iPos - 1, y + 2);
                                            }
                                        }

                                        g.DrawLine(Pens.Black, rcClient.Right - rcT.Width / 2, y, rcClient.Right - rcT.Width / 2, y + 3);
                                    }
                                    else
                                    {
                                        int x = rcT.Right + 2;
                                        g.DrawLine(Pens.Black, x, rcClient.Top + rcT.Height / 2, x + 3, rcClient.Top + rcT.Height / 2);
                                        for (int i = 0; i < n - 1; i++)
                                        {
                                            int iPos =
                                                (int)(IntPtr)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, (IntPtr)i, IntPtr.Zero);
                                            if (iPos > -1)
                                            {
                                                g.DrawLine(Pens.Black, x, iPos, x + 2, iPos);
                                            }
                                        }

                                        g.DrawLine(Pens.Black, x, rcClient.Bottom - rcT.Height / 2, x + 3, rcClient.Bottom - rcT.Height / 2);
                                    }
                                }
                            }
                        }

                        // The focus rectangle is drawn last, inset 1 pixel from the client area,
                        // and only when keyboard cues are to be shown.
                        if (Focused && ShowFocusCues)
                        {
                            Rectangle rcFocus = ClientRectangle;
                            rcFocus.Inflate(-1, -1);
                            ControlPaint.DrawFocusRectangle(g, rcFocus);
                        }
                    }

                    // Telling the native control to skip default drawing keeps it from painting
                    // over what was drawn above.
                    m.Result = new IntPtr((int)CustomDrawReturnFlags.CDRF_SKIPDEFAULT);
                    return;
                }
            }
        }

        // Every message not returned early above, including the ones that only updated mousedown
        // or swapped keys, reaches the native control.
        base.WndProc(ref m);
    }

    public TrackBarEx()
    {
        // Double buffering and full repaint on resize go with the custom drawing; transparent
        // BackColor is allowed.
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            // The bitmap is released after the base control has disposed, only on explicit
            // disposal.
            if (thumbbmp != null)
            {
                thumbbmp.Dispose();
                thumbbmp = null;
            }
        }
    }
}
