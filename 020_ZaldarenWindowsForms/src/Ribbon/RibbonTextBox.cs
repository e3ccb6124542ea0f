/*
 * Draws a themed text box with its own two-pixel frame. Handling WM_NCCALCSIZE shrinks the client
 * area by two pixels per side, and WM_NCPAINT is answered by painting that frame here instead of
 * in the base class. Mouse and focus events set a hover flag, and each change of that flag sends
 * WM_NCPAINT so the border color follows it. Fore and back colors come from the theme according to
 * Enabled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using static Zaldaren.Runtime.InteropServices.user32;
using static Zaldaren.Runtime.InteropServices.gdi32;
using static Zaldaren.Runtime.InteropServices.Messages;
using Message = System.Windows.Forms.Message;
using Rectangle = System.Drawing.Rectangle;
using SWLib = System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon;

public class RibbonTextBox : TextBox
{
    private bool mouseInControl;

    #region Constructor

    public RibbonTextBox()
    {
        SetStyle(SWLib.ControlStyles.ResizeRedraw, true);
        SetStyle(SWLib.ControlStyles.DoubleBuffer, true);
        
        AutoSize = false;
        BorderStyle = SWLib.BorderStyle.None;

        // AutoSize is already off, so automatic sizing does not reset these two extra pixels.
        Height += 2;
    }
    #endregion
    #region Events

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        MouseInControl = true;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        // Leaving with the mouse keeps the hover border while the box still has focus.
        MouseInControl = this.Focused;
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        MouseInControl = true;
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        MouseInControl = false;
    }

    #endregion
    #region Snapshot Properties

    private bool MouseInControl
    {
        get => mouseInControl;
        set
        {
            if (mouseInControl != value)
            {
                mouseInControl = value;
                // Only a real change repaints; wParam 1 asks for the whole non-client area instead
                // of a region.
                SendMessage(this.Handle, WM_NCPAINT, new IntPtr(1), IntPtr.Zero);
            }
        }
    }

    #endregion
    #region Color Properties

    public override System.Drawing.Color ForeColor
    {
        get
        {
            if (this.Enabled) return MetroTheme.ColorTable.WindowTextColor;
            return MetroTheme.ColorTable.TextBoxForegroundDisabledColor;
        }
        // Assignments are ignored, so the theme color from the getter always applies.
        set
        {
            // do not change colors
        }
    }
        
    /// <summary>
    /// Declared with new, so this themed value is seen only through a RibbonTextBox reference; code
    /// typed as TextBox or Control reads the base property.
    /// </summary>
    public new System.Drawing.Color BackColor
    {
        get
        {
            if (this.Enabled) return MetroTheme.ColorTable.TextBoxBackgroundColor;
            return MetroTheme.ColorTable.TextBoxBackgroundDisabledColor;
        }
    }

    #endregion
    #region Overrides

    public override Cursor Cursor
    {
        get
        {
            if (UseWaitCursor && !Application.UseWaitCursor)
            {
                UseWaitCursor = false;
            }
            return base.Cursor;
        }
        set => base.Cursor = value;
    }

    #endregion
    #region WndProc

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == (int)WM_NCPAINT)
        {
            PaintNC(m.HWnd, m.LParam, true);
            m.Result = TRUE;
            return;
        }
        base.WndProc(ref m);

        // Runs after the base handler so that the two-pixel inset applies to the client rectangle
        // the base handler produced.
        if (m.Msg == (int)WM_NCCALCSIZE) WMNCCalcSize(ref m);
    }

    private void PaintNC(IntPtr hwnd, IntPtr hrgn, bool active)
    {
        RECT bounds = default;
        if (!GetWindowRect(hwnd, ref bounds))
        {
            return;
        }

        // In client coordinates the window origin turns negative by the frame width, so a 100 by
        // 24 window with a two-pixel frame becomes (-2, -2, 100, 24).
        bounds = (RECT)RectangleToClient((Rectangle)bounds);
            
        RECT clientBounds = default;
        if (!GetClientRect(hwnd, ref clientBounds))
        {
            return;
        }
        // Shifting by the negated origin puts the client rectangle in window coordinates, (2, 2,
        // 96, 20) in that example, and it is then clipped out so only the frame gets painted.
        clientBounds.Offset(-bounds.Left, -bounds.Top);

        Rectangle clip = new Rectangle(0, 0, bounds.Width, bounds.Height);
        if (clip.Width == 0 || clip.Height == 0)
        {
            return;
        }
        IntPtr dc = GetWindowDC(hwnd);
            
        if (dc == IntPtr.Zero)
        {
            return;
        }

        try
        {
            using (var graphics = System.Drawing.Graphics.FromHdc(dc))
            {
                graphics.ExcludeClip((Rectangle)clientBounds);

                using (System.Drawing.Pen borderPen = new System.Drawing.Pen(
                           !Enabled ? MetroTheme.ColorTable.ToolButtonBorderDisabledColor :
                           MouseInControl ? MetroTheme.ColorTable.ToolButtonBorderHoverColor : 
                           MetroTheme.ColorTable.ToolButtonBorderColor))
                {
                    // DrawRectangle covers one pixel past width and height, so both shrink by one
                    // to keep the outline inside the window at (0, 0, 99, 23).
                    clip.Width--;
                    clip.Height--;
                    graphics.DrawRectangle(borderPen, clip);
                }
                
                using (var whitePen = new System.Drawing.SolidBrush(System.Drawing.Color.White))
                {
                    // Moves one pixel inward and shrinks again to (1, 1, 98, 22), so the white
                    // fill covers the inner ring of the frame without touching the outline.
                    clip.Offset(1, 1);
                    clip.Width--;
                    clip.Height--;
                    graphics.FillRectangle(whitePen, clip);
                }
            }
        }
        finally
        {
            ReleaseDC(hwnd, dc);
        }
    }

    private static void WMNCCalcSize(ref Message m)
    {
        // With wParam FALSE, lParam points to a single RECT; with TRUE, it points to
        // NCCALCSIZE_PARAMS whose first rectangle is the proposed client area. Either rectangle is
        // shrunk by two pixels per side and written back.
        if (m.WParam == (IntPtr)FALSE)
        {
            Rectangle r = (Rectangle)(RECT)m.GetLParam(typeof(RECT));
            r.Inflate(-2, -2);
            Marshal.StructureToPtr(RECT.FromRectangle(r), m.LParam, false);
        }
        else if (m.WParam == (IntPtr)TRUE)
        {
            NCCALCSIZE_PARAMS nc = (NCCALCSIZE_PARAMS)m.GetLParam(typeof(NCCALCSIZE_PARAMS));
            Rectangle newBounds = (Rectangle)nc.rgrc0;
            newBounds.Inflate(-2, -2);
            nc.rgrc0 = RECT.FromRectangle(newBounds);
            Marshal.StructureToPtr(nc, m.LParam, false);
        }

        m.Result = IntPtr.Zero;
    }

    #endregion
}
