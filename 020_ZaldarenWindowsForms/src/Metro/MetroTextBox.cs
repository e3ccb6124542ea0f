/*
 * A single-line or multiline TextBox that draws its own non-client frame: it shrinks the client
 * area by a uniform Padding, paints a themed border and a back-color fill into that band, and pins
 * single-line height to DefaultHeight. WndProc handles three messages itself: WM_NCCALCSIZE
 * (CalculateSize), WM_NCPAINT (PaintBorderAndPadding, which calls PaintNonClientBorder and
 * PaintNonClientFill) and WM_NCHITTEST (CalculateHitTest). All three read the same Padding, so the
 * inset, the painted band and the hit areas stay aligned. Hover and focus state feed the border
 * drawing, and a hover change forces a frame repaint. Colors come from MetroTheme.ColorTable and
 * are pushed to the base control on construction and whenever Enabled changes.
 */
using Zaldaren.Configuration;
using Zaldaren.Runtime.InteropServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace Zaldaren.Windows.Forms.Metro;

public class MetroTextBox : TextBox
{
    /// <summary>
    /// Uniform inset in pixels on every side, returned by DefaultPadding and wrapped by Padding.
    /// </summary>
    public const int DefaultPaddingPixels = 6;

    private const int DefaultWidthPixels = 76;
    private const int DefaultHeightPixels = 30;

    /// <summary>
    /// Changed only through MouseIsOver, whose setter repaints the frame.
    /// </summary>
    private bool mouseIsOver;
    /// <summary>
    /// Set to true in the constructor to match DefaultValue(true); when false, PaintNonClientBorder
    /// draws the outline in the back color instead.
    /// </summary>
    private bool hasBorder;

    private System.ComponentModel.IContainer components;



    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new bool AutoSize
    {
        // Always false; the constructor also sets base.AutoSize to false so the base control does
        // not resize itself to fit the font.
        get { return false; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new System.Drawing.Size MinimumSize
    {
        // A single-line box reports DefaultHeight (30 px) as its height, and a multiline box
        // reports 0. MaximumSize below returns the same value.
        get { return new System.Drawing.Size(0, Multiline ? 0 : DefaultHeight); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new System.Drawing.Size MaximumSize
    {
        get { return new System.Drawing.Size(0, Multiline ? 0 : DefaultHeight); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new System.Drawing.Font Font
    {
        // Read-only here; the constructor assigns base.Font outside design mode.
        get { return base.Font; }
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);

        // Re-applies the enabled or disabled theme colors to the base control.
        UpdateColors();
    }

    protected void UpdateColors()
    {
        // In design mode the base colors are left unchanged.
        if (!IDE.DesignMode)
        {
            base.ForeColor = GetForeColor();

            // BackColor here is the hiding property below, so the base control receives the theme
            // color.
            base.BackColor = BackColor;
        }
    }

    protected virtual System.Drawing.Color GetForeColor()
    {
        return Enabled ? ColorTable.WindowTextColor
            : ColorTable.TextBoxForegroundDisabledColor;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new System.Drawing.Color ForeColor
    {
        get { return GetForeColor(); }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new System.Drawing.Color BackColor
    {
        get
        {
            // The designer shows a plain white box.
            if (IDE.DesignMode)
            {
                return System.Drawing.Color.White;
            }

            return Enabled ? ColorTable.TextBoxBackgroundColor
                : ColorTable.TextBoxBackgroundDisabledColor;
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new System.Windows.Forms.BorderStyle BorderStyle
    {
        // Matches the constructor's base.BorderStyle = None; the visible border comes from the
        // non-client painting instead.
        get { return BorderStyle.None; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual int DefaultPadding
    {
        get { return DefaultPaddingPixels; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual Padding Padding
    {
        // All four sides use DefaultPadding, so a subclass that overrides DefaultPadding changes
        // the size calculation, the painted band and the hit test together.
        get { return new Padding(DefaultPadding); }
    }

    protected bool MouseIsOver
    {
        get { return mouseIsOver; }
        set
        {
            // OnMouseMove sets true on every move, so this check limits redraws to actual state
            // changes.
            if (mouseIsOver != value)
            {
                mouseIsOver = value;
                // The Frame flag makes Windows send WM_NCPAINT, so the border is repainted in its
                // hover color.
                user32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Frame | RedrawWindowFlag.Invalidate);
            }
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        MouseIsOver = false;
    }

    protected override void OnMouseMove(MouseEventArgs mevent)
    {
        base.OnMouseMove(mevent);

        MouseIsOver = true;
    }

    protected IMetroColorTable ColorTable
    {
        get { return MetroTheme.ColorTable; }
    }

    protected virtual System.Drawing.Color BorderColor
    {
        get
        {
            if (IDE.DesignMode)
            {
                return System.Drawing.Color.Gray;
            }

            // Focus and hover share one color; otherwise the normal border color is used.
            return (Focused || MouseIsOver) ? ColorTable.TextBoxBorderColorFocused
                : ColorTable.TextBoxBorderColor;
        }
    }

    protected virtual int DefaultHeight
    {
        get { return DefaultHeightPixels; }
    }

    protected override System.Drawing.Size DefaultSize
    {
        get { return new System.Drawing.Size(DefaultWidthPixels, DefaultHeight); }
    }

    public new System.Drawing.Size Size
    {
        // A single-line box always reports DefaultHeight, whatever the base height is.
        get { return new System.Drawing.Size(base.Size.Width, Multiline ? base.Size.Height : DefaultHeight); }
        set
        {
            if (!Multiline)
            {
                // value is a struct copy, so only the height passed on changes: setting (100, 50)
                // on a single-line box stores (100, 30).
                value.Height = DefaultHeight;
            }

            base.Size = value;
        }
    }

    [DefaultValue(true)]
    public bool HasBorder
    {
        get { return hasBorder; }
        set { hasBorder = value; }
    }

    public MetroTextBox()
    {
        hasBorder = true;

        InitializeComponent();

        if (!IDE.DesignMode)
        {
            // The font is measured in pixels and is set only at run time.
            base.Font = new Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, MetroTheme.DefaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
        }

        base.BorderStyle = System.Windows.Forms.BorderStyle.None;
        base.AutoSize = false;
        // The Size getter already clamps the height, so this applies DefaultHeight to the base
        // control.
        base.Size = Size;

        UpdateColors();
    }

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
        // Every bounds change, including anchoring and layout, passes through here; a single-line
        // box asked for height 50 gets 30.
        base.SetBoundsCore(x, y, width, Multiline ? height : DefaultHeight, specified);
    }

    protected override void WndProc(ref Message message)
    {
        switch ((Messages)message.Msg)
        {
            case Messages.WM_NCPAINT:
                // hRgn for PaintBorderAndPadding is the message's update region in WParam.
                PaintBorderAndPadding(message.HWnd, message.WParam);
                // A single-line box skips the base handling so the default frame is never drawn; a
                // multiline box lets the base paint after the custom band.
                if (Multiline)
                {
                    base.WndProc(ref message);
                }
                message.Result = user32.TRUE;
                break;

            // you wouldn't think of OnNonClientResizing == WM_NCCALCSIZE
            // but WM_NCCALCSIZE is the correct message to trap for **before sizing**
            case Messages.WM_NCCALCSIZE:    // size calculation
                // Writes the padded client rectangle back through LParam.
                CalculateSize(ref message);
                // A multiline box also passes the adjusted message to the base; a single-line box
                // keeps the zero result set by CalculateSize.
                if (Multiline)
                {
                    base.WndProc(ref message);
                    return;
                }
                break;

            case Messages.WM_NCHITTEST:
                // The base never sees this message, so the returned code decides the whole answer.
                CalculateHitTest(ref message);
                break;

            default:
                base.WndProc(ref message);
                break;
        }
    }

    private void CalculateSize(ref Message message)
    {
        // A multiline box uses -3. In the RECT branch this moves the left edge 3 px outward; in
        // the NCCALCSIZE_PARAMS branch it moves the right edge 3 px outward.
        int verticalScrollBarWidth = Multiline ? -3 : 0;

        if (message.WParam == user32.FALSE)   // FALSE: Lparam is pointer to a RECT.
        {
            // (only is wParam is FALSE) 
            // lParam points to rect containing the proposed window rectangle
            // in screen coordinates. 
            // adjust it, then return by setting message.Result = (IntPtr)0;
            RECT rect = (RECT)message.GetLParam(typeof(RECT));

            // For example, a window at (0,0,100,30) with padding 6 gives the client rectangle
            // (6,6,94,24).
            rect = RECT.FromRectangle(Rectangle.FromLTRB(
                rect.Left + this.Padding.Left + verticalScrollBarWidth,
                rect.Top + this.Padding.Top,
                rect.Right - this.Padding.Right,
                rect.Bottom - this.Padding.Bottom));

            // Windows reads the adjusted rectangle from the same memory, so it is written back in
            // place.
            Marshal.StructureToPtr(rect, message.LParam, false);
        }
        else
        {
            if (message.WParam == user32.TRUE)    // TRUE: LParam is NCCALCSIZE_PARAMS
            {
                // The new client rectangle is computed from the WINDOWPOS window position, not
                // from the proposed rgrc0.
                NCCALCSIZE_PARAMS csparams = (NCCALCSIZE_PARAMS)message.GetLParam(typeof(NCCALCSIZE_PARAMS));
                WINDOWPOS wpos = new WINDOWPOS();
                Marshal.PtrToStructure(csparams.lppos, wpos);
                // For example, x=10, y=20, cx=100, cy=30 and padding 6 on a single-line box give
                // (16,26)-(104,44).
                Rectangle source = Rectangle.FromLTRB(
                    wpos.x + Padding.Left,
                    wpos.y + Padding.Top,
                    (wpos.x + wpos.cx) - Padding.Right - verticalScrollBarWidth,
                    (wpos.y + wpos.cy) - Padding.Bottom);
                csparams.rgrc0 = RECT.FromRectangle(source);
                // The second rectangle gets the same client area.
                csparams.rgrc1 = csparams.rgrc0;
                Marshal.StructureToPtr(csparams, message.LParam, false);
            }
        }

        // Zero is the result Windows expects when the rectangles have been written.
        message.Result = IntPtr.Zero;
    }

    private void PaintBorderAndPadding(IntPtr hWnd, IntPtr hRgn)
    {
        RECT wholeWindow = new RECT();
        // The window rectangle is in screen coordinates; bounds below is the same rectangle moved
        // to a (0,0) origin for painting.
        user32.GetWindowRect(hWnd, ref wholeWindow);

        Rectangle bounds = new Rectangle(0, 0, wholeWindow.Width, wholeWindow.Height);
        // A zero-size window has nothing to paint.
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return;
        }

        // The inner client rectangle, in screen coordinates. For example, a window at (100,200)
        // sized 100x30 with padding 6 gives (106,206)-(194,224).
        IntPtr clippingRegion = gdi32.CreateRectRgn(
            wholeWindow.Left + this.Padding.Left,
            wholeWindow.Top + this.Padding.Top,
            (wholeWindow.Left + bounds.Right) - this.Padding.Right,
            (wholeWindow.Top + bounds.Bottom) - this.Padding.Bottom);

        IntPtr hdc = IntPtr.Zero;
        // A value of 1 means the whole frame needs painting, so only the client rectangle is
        // excluded from the DC.
        if (hRgn == (IntPtr)1)  // 1 means whole window paints
        {
            hdc = user32.GetDCEx(hWnd, clippingRegion, DCX.DCX_WINDOW | DCX.DCX_CACHE | DCX.DCX_CLIPSIBLINGS | DCX.DCX_EXCLUDERGN | DCX.DCX_USESTYLE);
        }
        else
        {
            // Otherwise, RGN_DIFF stores the update region minus the client rectangle in
            // clippingRegion, and DCX_INTERSECTRGN limits drawing to that remainder.
            gdi32.CombineRgn(clippingRegion, hRgn, clippingRegion, RegionCombineMode.RGN_DIFF);

            hdc = user32.GetDCEx(hWnd, clippingRegion, DCX.DCX_WINDOW | DCX.DCX_CACHE | DCX.DCX_CLIPSIBLINGS | DCX.DCX_INTERSECTRGN | DCX.DCX_USESTYLE);

        }

        // If no DC was obtained, the region created above is deleted here before returning.
        if (hdc == IntPtr.Zero)
        {
            if (clippingRegion != IntPtr.Zero)
            {
                gdi32.DeleteObject(clippingRegion);
            }

            return;
        }

        try
        {
            using (Graphics graphics = System.Drawing.Graphics.FromHdc(hdc))
            {
                // Painting covers the full window bounds; the DC clipping keeps it out of the
                // client area.
                Drawing.Painter.BufferedPaintWithDefaultContext(graphics, bounds, (paintGraphics, paintBounds) =>
                {
                    // One pixel is taken off the width and height because DrawRectangle strokes
                    // the right and bottom edges at x+width and y+height.
                    PaintNonClientBorder(paintGraphics, new Rectangle(paintBounds.Left, paintBounds.Top, paintBounds.Width - 1, paintBounds.Height - 1));

                    // The fill is inset one pixel on every side so it sits inside the border line.
                    PaintNonClientFill(paintGraphics, new Rectangle(paintBounds.Left + 1, paintBounds.Top + 1, paintBounds.Width - 2, paintBounds.Height - 2));
                });
                // Drawing is flushed while the DC is still valid.
                graphics.Flush(FlushIntention.Flush);
            }
        }
        finally
        {
            if (hdc != IntPtr.Zero)
            {
                // The DC is released even if painting throws.
                user32.ReleaseDC(hWnd, hdc);
            }
        }

    }

    protected virtual void PaintNonClientBorder(Graphics graphics, Rectangle borderBounds)
    {
        // Without a border, the outline is drawn in the back color so it blends with the fill.
        if (!HasBorder)
        {
            using (System.Drawing.Pen edge = new System.Drawing.Pen(BackColor))
            {
                graphics.DrawRectangle(edge, borderBounds);
            }
            return;
        }

        // The hover and focus flags let the renderer choose the border color.
        MetroRenderer.DrawControlBorder(graphics, borderBounds, MouseIsOver, this.Focused);
    }

    protected virtual void PaintNonClientFill(Graphics graphics, Rectangle fillBounds)
    {
        using (System.Drawing.SolidBrush fill = new System.Drawing.SolidBrush(BackColor))
        {
            graphics.FillRectangle(fill, fillBounds);
        }
    }

    private void CalculateHitTest(ref Message message)
    {
        HitTestCode code = HitTestCode.Client;

        // The screen coordinates are read as signed values, so positions left of or above the
        // primary monitor stay negative.
        int x = kernel32.SignedLOWORD(message.LParam);
        int y = kernel32.SignedHIWORD(message.LParam);

        // The padding offset is added before the point is converted to client coordinates, and the
        // bounds below are measured from the window's top-left corner.
        System.Drawing.Point windowPosition = this.PointToClient(new System.Drawing.Point(x + this.Padding.Left, y + this.Padding.Top));
        int verticalScrollBarWidth = 0;

        // The strip width counts only when vertical scroll bars are shown; otherwise the range
        // below is empty.
        if ((this.ScrollBars == System.Windows.Forms.ScrollBars.Vertical) || (this.ScrollBars == System.Windows.Forms.ScrollBars.Both))
        {
            verticalScrollBarWidth = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
        }

        // A point in the strip of scroll-bar width just inside the right padding, between the top
        // and bottom padding, reports VerticalScroll. Every other point, including the padding
        // band, reports Client.
        if ((windowPosition.X > this.Width - this.Padding.Right - verticalScrollBarWidth)
            && (windowPosition.X <= this.Width - this.Padding.Right)
            && (windowPosition.Y > this.Padding.Top)
            && (windowPosition.Y <= (this.Height - this.Padding.Bottom)))
        {
            code = HitTestCode.VerticalScroll;
        }

        message.Result = new IntPtr((int)code);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }

    #endregion
}
