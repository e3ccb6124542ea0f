/*
 * Volume slider that keeps the native trackbar's behaviour but paints all of itself. It catches
 * the reflected custom-draw notification at the prepaint stage and fills a light vertical
 * gradient. It then draws the channel, thumb and ticks, either through the visual-style theme or
 * by hand with system colours, and tells the control to skip its own painting. Background erasing
 * is sent to the parent, so the control blends into what lies behind it. A mousedown flag, set by
 * button-down handling and cleared on button-up or when capture moves to another window, drives
 * the thumb's pressed look.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.VisualStyles;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Region = System.Drawing.Region;
using CustomDrawReturnFlags = Zaldaren.Runtime.InteropServices.CDRF;

namespace Zaldaren.Audio;

/// <summary>
/// Kept out of the designer toolbox.
/// </summary>
[ToolboxItem(false)]
public sealed class TrackBarVolume : TrackBar
{
    /// <summary>
    /// Only the prepaint stage is handled, and returning skip-default there ends the custom-draw
    /// cycle for that paint.
    /// </summary>
    private const int NM_CUSTOMDRAW = -12;
    private const int CDDS_PREPAINT = 1;

    /// <summary>
    /// True while a press that started on the thumb is in progress; cleared on button-up and when
    /// mouse capture passes to another window.
    /// </summary>
    private bool mousedown;

    /// <summary>
    /// Gated by Enabled, so a disabled control never shows a pressed thumb even if the flag is
    /// still set.
    /// </summary>
    private bool ThumbDown
    {
        get { return Enabled && mousedown; }
    }

    private Rectangle ThumbRect
    {
        get
        {
            // Asked from the native control on each read, so the rectangle follows the current
            // value and size without any caching.
            RECT rect = new(0, 0, 0, 0);
            user32.SendMessage(Handle, Messages.TBM_GETTHUMBRECT, 0, ref rect);
            return (Rectangle)rect;
        }
    }

    private bool ThumbHover
    {
        get
        {
            // Uses the live cursor position converted to client coordinates, so it can be tested
            // from a raw window message that carries no event arguments.
            if (Enabled)
                return ThumbRect.Contains(PointToClient(MousePosition));
            return false;
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Overrides the flag already set in WndProc with a stricter test: a right-click on the
        // thumb leaves it false.
        mousedown = ThumbHover && e.Button == MouseButtons.Left;
        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // Any button release ends the pressed state, whichever button it was.
        mousedown = false;
        base.OnMouseUp(e);
    }

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == (int)Messages.WM_LBUTTONDOWN)
        {
            // Set before base processing, so the flag is already current while the native control
            // reacts to the press.
            mousedown = ThumbHover;
        }
        else if (m.Msg == (int)Messages.WM_KEYDOWN && Orientation == Orientation.Vertical)
        {
            // The two arrow keys are swapped before the native control sees them, so in vertical
            // orientation each arrow moves the thumb the opposite way from default handling.
            switch ((long)m.WParam)
            {
                case 0x26L: // up
                    m.WParam = (nint)0x28;              // down
                    break;

                case 0x28L: // down
                    m.WParam = (nint)0x26;              // up
                    break;
            }
        }
        else if (m.Msg == (int)Messages.WM_ERASEBKGND)
        {
            // The parent paints behind the control instead of the default back-colour erase.
            // Result 1 reports the background as erased, and skipping base avoids a second erase
            // over it.
            ErasePaintBackground(m);
            m.Result = (nint)1;
            return; //don't call base
        }
        else if (m.Msg == (int)Messages.WM_CAPTURECHANGED)
        {
            // LParam names the window gaining capture; if capture goes anywhere else, the drag is
            // over and the thumb must stop looking pressed.
            if (m.LParam != Handle)
                mousedown = false;
        }
        else if (m.Msg == (int)Messages.WM_NOTIFYREFLECT)
        {
            // Result starts at 0 for any notification not fully handled below, before base
            // processing runs.
            m.Result = (nint)0;
            var nmh = (NMHDR)m.GetLParam(typeof(NMHDR));
            // Only custom-draw notifications that this control sent about itself are painted here;
            // others fall through to base.
            if (nmh.code == NM_CUSTOMDRAW && nmh.hwndFrom == Handle)
            {
                var nmcd = (NMCUSTOMDRAW)m.GetLParam(typeof(NMCUSTOMDRAW));
                if (nmcd.dwDrawStage == CDDS_PREPAINT)
                {
                    // g draws channel, thumb, ticks and focus in plain client coordinates, while
                    // gdi below is a separate, translated view of the same device context.
                    using (Graphics g = Graphics.FromHdc(nmcd.hdc))
                    {
                        RECT rcClient = new();
                        user32.GetClientRect(m.HWnd, ref rcClient);
                        // Moves the client rectangle into parent coordinates so the gradient is
                        // laid out in the same space as the translation that follows.
                        rcClient.Offset(Left, Top);
                        using (Graphics gdi = Graphics.FromHdcInternal(nmcd.hdc))
                        {
                            //Need to translate DC to draw on parent's background correctly
                            gdi.TranslateTransform(-Left, -Top);
                            // After the translation the gradient lands exactly on the control
                            // surface: a control at Left 20, Top 30 gets rcClient starting at
                            // (20,30), which is drawn back at (0,0).
                            using (var backgroundBrush = new LinearGradientBrush((Rectangle)rcClient,
                                Color.FromArgb(239, 239, 239), Color.FromArgb(235, 235, 235), LinearGradientMode.Vertical))
                            {
                                gdi.FillRectangle(backgroundBrush, (Rectangle)rcClient);
                            }//using
                        }//using

                        //When control has a theme
                        if (Theme.ThemesEnabled)
                        {
                            // Draw channel
                            RECT rcChannel = new(0, 0, 0, 0);
                            user32.SendMessage(Handle, Messages.TBM_GETCHANNELRECT, 0, ref rcChannel);
                            // Some vertical channels come back wider than tall; this swaps width
                            // and height around the same top-left corner and shifts it. Example:
                            // (8,10,108,14) becomes (8,10,12,110), then (10,8,14,108) after the
                            // offset.
                            if (Orientation == Orientation.Vertical && rcChannel.Width > rcChannel.Height)
                            {
                                rcChannel = new RECT(rcChannel.Left, rcChannel.Top,
                                    rcChannel.Left + rcChannel.Height, rcChannel.Top + rcChannel.Width);
                                rcChannel.Offset(2, -2);
                            }

                            // The track element is picked by orientation only; its state does not
                            // change with Enabled or the press.
                            ThemedElementDetails element = Theme.GetElementDetails(Orientation == Orientation.Horizontal
                                ? ThemedTrackBar.Track
                                : ThemedTrackBar.TrackVert);
                            Theme.DrawElement(nmcd.hdc, element, (Rectangle)rcChannel);
                            // Draw thumb
                            RECT rcThumb = new(0, 0, 0, 0);
                            user32.SendMessage(Handle, Messages.TBM_GETTHUMBRECT, 0, ref rcThumb);
                            // Horizontal thumbs point down unless ticks are on top, so Both and
                            // None keep the bottom-pointing thumb.
                            ThemedTrackBar thumbState = ThemedTrackBar.ThumbBottomNormal;
                            if (Orientation == Orientation.Horizontal)
                            {
                                switch (TickStyle)
                                {
                                    case TickStyle.BottomRight:
                                        thumbState = ThemedTrackBar.ThumbBottomNormal;
                                        break;
                                    case TickStyle.TopLeft:
                                        thumbState = ThemedTrackBar.ThumbTopNormal;
                                        break;
                                }
                            }
                            else
                            {
                                // Vertical thumbs point left unless ticks are on the right; Both
                                // and None keep the left-pointing thumb.
                                thumbState = ThemedTrackBar.ThumbLeftNormal;
                                switch (TickStyle)
                                {
                                    case TickStyle.BottomRight:
                                        thumbState = ThemedTrackBar.ThumbRightNormal;
                                        break;
                                    case TickStyle.TopLeft:
                                        thumbState = ThemedTrackBar.ThumbLeftNormal;
                                        break;
                                }
                            }

                            // The state is shifted within the ThemedTrackBar enumeration, +4 for
                            // disabled and +2 for pressed, so the drawn variant depends on that
                            // enum keeping those offsets after each normal value. Disabled wins
                            // over pressed.
                            if (!Enabled)
                                thumbState += 4;
                            else if (ThumbDown) // only show pen down here
                                thumbState += 2;

                            element = Theme.GetElementDetails(thumbState);
                            Theme.DrawElement(nmcd.hdc, element, (Rectangle)rcThumb);
                            // Draw ticks
                            int ticks = (int)user32.SendMessage(Handle, Messages.TBM_GETNUMTICS, 0, 0);
                            if (Orientation == Orientation.Horizontal)
                            {
                                // Ticks sit 2 px past the thumb's bottom edge. The end ticks span
                                // 3 px and the inner ones 2 px, so the ends stand out.
                                int tickLocation = rcThumb.Bottom + 2;
                                // The first tick is inset by half the thumb width from the
                                // channel's start: channel Left 10 with thumb width 11 gives x =
                                // 10 + 5 = 15.
                                g.DrawLine(SystemPens.ControlDark, rcChannel.Left + rcThumb.Width / 2, tickLocation,
                                    rcChannel.Left + rcThumb.Width / 2, tickLocation + 3);
                                // Inner tick positions are asked for one index at a time, and a
                                // position of -1 is skipped.
                                for (int i = 0; i < ticks - 1; i++)
                                {
                                    int x = (int)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, i, 0);
                                    if (x > -1)
                                        g.DrawLine(SystemPens.ControlDark, x, tickLocation, x, tickLocation + 2);
                                }

                                g.DrawLine(SystemPens.ControlDark, rcChannel.Right - rcThumb.Width / 2, tickLocation,
                                    rcChannel.Right - rcThumb.Width / 2, tickLocation + 3);
                            }
                            else
                            {
                                // Vertical layout mirrors the horizontal one, with ticks 2 px to
                                // the right of the thumb and inset by half the thumb height.
                                int tickLocation = rcThumb.Right + 2;
                                g.DrawLine(SystemPens.ControlDark, tickLocation, rcChannel.Top + rcThumb.Height / 2,
                                    tickLocation + 3, rcChannel.Top + rcThumb.Height / 2);
                                for (int i = 0; i < ticks - 1; i++)
                                {
                                    int y = (int)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, i, 0);
                                    if (y > -1)
                                        g.DrawLine(SystemPens.ControlDark, tickLocation, y, tickLocation + 2, y);
                                }

                                g.DrawLine(SystemPens.ControlDark, tickLocation, rcChannel.Bottom - rcThumb.Height / 2,
                                    tickLocation + 3, rcChannel.Bottom - rcThumb.Height / 2);
                            }
                        }
                        else
                        {
                            // Draw channel
                            RECT rcChannel = new(0, 0, 0, 0);
                            user32.SendMessage(Handle, Messages.TBM_GETCHANNELRECT, 0, ref rcChannel);
                            if (Orientation == Orientation.Vertical && rcChannel.Width > rcChannel.Height)
                            {
                                rcChannel = new RECT(rcChannel.Left, rcChannel.Top,
                                    rcChannel.Left + rcChannel.Height, rcChannel.Top + rcChannel.Width);
                                rcChannel.Offset(2, -2);
                            }

                            // Without themes the channel is drawn as a pushed button, giving it a
                            // sunken look.
                            ControlPaint.DrawButton(g, (Rectangle)rcChannel, ButtonState.Pushed);
                            // Draw thumb
                            RECT rcThumb = new(0, 0, 0, 0);
                            user32.SendMessage(Handle, Messages.TBM_GETTHUMBRECT, 0, ref rcThumb);
                            // Classic bevel by hand: highlight on the top and left edges, two dark
                            // shades on the right, and diagonals that form a point at the bottom.
                            g.DrawLine(SystemPens.ControlLightLight, rcThumb.Left, rcThumb.Top, rcThumb.Right - 1, rcThumb.Top);
                            g.DrawLine(SystemPens.ControlLightLight, rcThumb.Left, rcThumb.Top, rcThumb.Left, rcThumb.Bottom - 5);
                            g.DrawLine(SystemPens.ControlLightLight, rcThumb.Left, rcThumb.Bottom - 5, rcThumb.Left + 4, rcThumb.Bottom - 1);
                            g.DrawLine(SystemPens.ControlDarkDark, rcThumb.Right - 1, rcThumb.Top, rcThumb.Right - 1, rcThumb.Bottom - 5);
                            g.DrawLine(SystemPens.ControlDarkDark, rcThumb.Right - 1, rcThumb.Bottom - 5, rcThumb.Right - 6, rcThumb.Bottom);
                            g.DrawLine(SystemPens.ControlDark, rcThumb.Right - 2, rcThumb.Top + 1, rcThumb.Right - 2, rcThumb.Bottom - 5);
                            g.DrawLine(SystemPens.ControlDark, rcThumb.Right - 2, rcThumb.Bottom - 5, rcThumb.Right - 6, rcThumb.Bottom - 1);

                            // Use GDI+ to do regional drawing
                            using (GraphicsPath path = new([
                                      new Point(rcThumb.Left + 1, rcThumb.Top + 1),
                                      new Point(rcThumb.Right - 2, rcThumb.Top + 1),
                                      new Point(rcThumb.Right - 2, rcThumb.Bottom - 5),
                                      new Point(rcThumb.Left + 5, rcThumb.Bottom - 1),
                                      new Point(rcThumb.Left + 4, rcThumb.Bottom - 1),
                                      new Point(rcThumb.Left + 1, rcThumb.Bottom - 5),
                                      new Point(rcThumb.Left + 1, rcThumb.Top + 1)
                                  ], [0, 1, 1, 1, 1, 1, 1], FillMode.Winding))
                            {
                                // The path traces the inside of that bevel, a pentagon pointing
                                // down. Point types 0 then 1 start a figure and join the rest with
                                // straight lines, so the fill stays inside the outline.
                                using (Region rgn = new(path))
                                {
                                    g.FillRegion(SystemBrushes.Control, rgn);
                                    // A pressed or disabled thumb gets a 50% hatch over its face,
                                    // so both states share this look when themes are off.
                                    if (ThumbDown || !Enabled)
                                    {
                                        using (HatchBrush disabled = new(HatchStyle.Percent50,
                                                   SystemColors.Control,
                                                   SystemColors.ControlLightLight))
                                            g.FillRegion(disabled, rgn);
                                    }

                                    // Same tick layout as the themed branch, but in black and with
                                    // the first and inner ticks moved 1 px left.
                                    int ticks = (int)user32.SendMessage(Handle, Messages.TBM_GETNUMTICS, 0, 0);
                                    if (Orientation == Orientation.Horizontal)
                                    {
                                        int tickLocation = rcThumb.Bottom + 2;
                                        g.DrawLine(Pens.Black, rcChannel.Left + rcThumb.Width / 2 - 1, tickLocation, rcChannel.Left + rcThumb.Width / 2 - 1, tickLocation + 3);
                                        for (int i = 0; i < ticks - 1; i++)
                                        {
                                            int x = (int)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, i, 0);
                                            if (x > -1)
                                                g.DrawLine(Pens.Black, x - 1, tickLocation, x - 1, tickLocation + 2);
                                        }

                                        g.DrawLine(Pens.Black, rcChannel.Right - rcThumb.Width / 2, tickLocation, rcChannel.Right - rcThumb.Width / 2, tickLocation + 3);
                                    }
                                    else
                                    {
                                        int tickLocation = rcThumb.Right + 2;
                                        g.DrawLine(Pens.Black, tickLocation, rcChannel.Top + rcThumb.Height / 2, tickLocation + 3, rcChannel.Top + rcThumb.Height / 2);
                                        for (int i = 0; i < ticks - 1; i++)
                                        {
                                            int y = (int)user32.SendMessage(Handle, Messages.TBM_GETTICPOS, i, 0);
                                            if (y > -1)
                                                g.DrawLine(Pens.Black, tickLocation, y, tickLocation + 2, y);
                                        }

                                        g.DrawLine(Pens.Black, tickLocation, rcChannel.Bottom - rcThumb.Height / 2, tickLocation + 3, rcChannel.Bottom - rcThumb.Height / 2);
                                    }
                                } // end Using Rgn
                            }
                        }
                        // Drawn last so it stays on top, inset 1 px so the dotted rectangle stays
                        // inside the client area.
                        if (Focused && ShowFocusCues)
                        {
                            Rectangle drawRect = ClientRectangle;
                            drawRect.Inflate(-1, -1);
                            ControlPaint.DrawFocusRectangle(g, drawRect);
                        }
                    } // using Graphics
                    // Skip-default stops the native control from painting over what was drawn
                    // here.
                    m.Result = (nint)CustomDrawReturnFlags.CDRF_SKIPDEFAULT;
                    return; //don't call base
                } // dwDrawStage == CDDS_PREPAINT
            } // NM_CUSTOMDRAW && hwndFrom
        } // WM_NOTIFYREFLECT
        // Every message not fully handled above, including the swapped key presses, goes on to the
        // native control.
        base.WndProc(ref m);
    }

    /// <summary>
    /// Paints the parent's background into the device context passed in WParam, so the area behind
    /// the control shows through.
    /// </summary>
    private void ErasePaintBackground(Message m)
    {
        RECT rc = new();
        user32.GetClientRect(m.HWnd, ref rc);
        // Parent coordinates: the rectangle describes the part of the parent that this control
        // covers.
        rc.Offset(Left, Top);
        using (Graphics g = Graphics.FromHdcInternal((nint)m.WParam))
        {
            //Need to translate DC to draw on parent's background correctly
            g.TranslateTransform(-Left, -Top);
            // The parent renders into that rectangle, and the translation maps it back onto the
            // control's own surface.
            using (PaintEventArgs e = new(g, (Rectangle)rc))
                InvokePaintBackground(Parent, e);
        }
        m.Result = (nint)1;
    }

    public TrackBarVolume()
    {
        // Styles for painting the whole control in one pass with double buffering, redrawing on
        // resize and allowing a transparent back colour.
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
    }
}
