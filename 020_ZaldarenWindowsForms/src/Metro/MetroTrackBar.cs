/*
 * A horizontal TrackBar that keeps the native control's layout but paints everything itself: the
 * app background, a 2 px line across the channel, a pointer-shaped thumb and a dotted focus
 * rectangle. The channel and thumb positions come from the native control through
 * TBM_GETCHANNELRECT and TBM_GETTHUMBRECT, so drawing follows native geometry. Mouse moves and
 * value changes invalidate the control to keep the painted thumb current. Height is fixed at 25
 * px, and Orientation, TickStyle, AutoSize and Height are exposed only as read-only values hidden
 * from the designer.
 */
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroTrackBar : TrackBar
{
    public const int FixedHeight = 25;

    /// <summary>
    /// The painted thumb is narrower than the native thumb and is centered within it by DrawThumb.
    /// </summary>
    protected const float ThumbWidth = 10.0f;

    protected static Color TrackBarChannelColor
    {
        get { return Metro.MetroTheme.ColorTable.TrackBarChannelColor; }
    }

    protected virtual float ThumbHeight
    {
        // This gives 19 px with FixedHeight 25.
        get { return FixedHeight - 6; }
    }

    public MetroTrackBar()
    {
        // UserPaint routes painting to OnPaint; DoubleBuffer and AllPaintingInWmPaint draw
        // off-screen and skip the separate background erase.
        this.SetStyle(ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.DoubleBuffer, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

        base.AutoSize = false;
        // AutoSize is turned off first, so the fixed height holds.
        base.Height = FixedHeight;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Orientation Orientation
    {
        get { return base.Orientation; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new TickStyle TickStyle
    {
        get { return base.TickStyle; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new bool AutoSize
    {
        get { return base.AutoSize; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new int Height
    {
        get { return base.Height; }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        Invalidate();
    }

    protected override void OnValueChanged(EventArgs e)
    {
        base.OnValueChanged(e);

        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        DrawBackground(e);
        // GetChannelRect returns a Rectangle, which is cast back to RECT for DrawChannel.
        DrawChannel(e.Graphics, (RECT)GetChannelRect());
        DrawThumb(e.Graphics);

        if (Focused && ShowFocusCues)
        {
            DrawFocusRect(e.Graphics);
        }
    }

    protected virtual void DrawBackground(PaintEventArgs e)
    {
        Painter.PaintAppBackground(e.Graphics, FindForm(), this, default);
    }

    protected virtual void DrawChannel(Graphics g, RECT channelRect)
    {
        // The line uses the channel's left and right edges but sits at the client area's vertical
        // middle, not at the channel's own y.
        int centerLineY = (ClientRectangle.Height / 2);

        using (Pen pen = new Pen(TrackBarChannelColor, 2f))
        {
            g.DrawLine(pen, channelRect.Left, centerLineY, channelRect.Right, centerLineY);
        }
    }

    protected virtual void DrawFocusRect(Graphics g)
    {
        Rectangle focusRect = ClientRectangle;
        // One pixel is taken off each size so the dotted right and bottom edges stay inside the
        // client area.
        focusRect.Height -= 1;
        focusRect.Width -= 1;

        using (Pen linePen = new Pen(MetroTheme.ColorTable.TrackBarThumbColor))
        {
            linePen.DashStyle = DashStyle.Dot;
            g.DrawRectangle(linePen, focusRect);
        }
    }

    private void DrawThumb(Graphics g)
    {
        Rectangle thumbBounds = GetThumbRect();
        // The width difference centers the painted thumb horizontally. The height offset includes
        // an extra 2 px downward. Example: a native thumb 11x21 gives offsets 0.5 and (21-19)/2+2
        // = 3.
        float halfWidthDifference = (thumbBounds.Width - ThumbWidth) / 2;
        float halfHeightDifference = ((thumbBounds.Height - ThumbHeight) / 2) + 2;

        RectangleF thumbRect = new RectangleF(thumbBounds.X, thumbBounds.Y, ThumbWidth, ThumbHeight);
        thumbRect.Offset(halfWidthDifference, halfHeightDifference);

        using (GraphicsPath thumbPath = BuildThumbPath(thumbRect))
        {
            Color fillColor = this.Enabled ? MetroTheme.ColorTable.TrackBarThumbColor :
                MetroTheme.ColorTable.ButtonDisabledFillColor;

            using (SolidBrush thumbBrush = new SolidBrush(fillColor))
            {
                // Antialiasing applies only to this fill.
                MetroRenderer.RenderWithSmoothingMode(SmoothingMode.AntiAlias, g, graphics =>
                {
                    graphics.FillPath(thumbBrush, thumbPath);
                });
            }
        }
    }

    /// <summary>
    /// Two 5x5 arcs round the top corners. Lines then run from the right side at 80% of the height
    /// down to the bottom-center tip and back up to the left side, and CloseAllFigures joins that
    /// point to the first arc. For bounds 10x19 at (0,0), the shoulders are at y 15.2 and the tip
    /// is at (5,19).
    /// </summary>
    protected virtual GraphicsPath BuildThumbPath(RectangleF bounds)
    {
        GraphicsPath path = new GraphicsPath();

        var topLeft = bounds.Left;
        var topRight = bounds.Left + (bounds.Width - 5f);
        var topTop = bounds.Top;

        path.AddArc(topLeft, topTop, 5f, 5f, 180f, 90f);
        path.AddArc(topRight, topTop, 5f, 5f, 270f, 90f);

        PointF start = new PointF(bounds.Right, bounds.Top + bounds.Height * .8f);
        PointF mid = new PointF(bounds.Left, bounds.Top + bounds.Height * .8f);
        PointF end = new PointF(bounds.Left + bounds.Width / 2, bounds.Bottom);

        path.AddLine(start, end);
        path.AddLine(end, mid);

        path.CloseAllFigures();

        return path;
    }

    protected virtual Rectangle GetChannelRect()
    {
        RECT channelRect = new RECT();
        // The native control fills the RECT with the channel position in client coordinates.
        user32.SendMessage(Handle, Messages.TBM_GETCHANNELRECT, IntPtr.Zero, ref channelRect);

        return channelRect;
    }

    private Rectangle GetThumbRect()
    {
        RECT thumbRect = new RECT();
        user32.SendMessage(Handle, Messages.TBM_GETTHUMBRECT, IntPtr.Zero, ref thumbRect);
        return thumbRect;
    }
}
