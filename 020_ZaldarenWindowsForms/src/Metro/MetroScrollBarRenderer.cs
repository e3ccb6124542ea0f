using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// Paints the flat Metro scroll bar: a light track with a thin border, arrow buttons drawn as
/// small triangles, and a thumb that darkens when hot and when pressed.
/// </summary>
public static class MetroScrollBarRenderer
{
    public const int VerticalScrollBarWidth = 17;

    public const int HorizontalScrollBarHeight = 17;

    public static readonly Color TrackColor = Color.FromArgb(240, 240, 240);

    public static readonly Color TrackBorderColor = Color.FromArgb(218, 218, 218);

    private static readonly Color ThumbColor = Color.FromArgb(194, 194, 194);
    private static readonly Color ThumbHotColor = Color.FromArgb(166, 166, 166);
    private static readonly Color ThumbPressedColor = Color.FromArgb(128, 128, 128);
    private static readonly Color ArrowColor = Color.FromArgb(96, 96, 96);
    private static readonly Color ArrowDisabledColor = Color.FromArgb(191, 191, 191);

    public static void DrawTrack(Graphics graphics, Rectangle bounds, ScrollBarState state)
    {
        using (var brush = new SolidBrush(TrackColor))
            graphics.FillRectangle(brush, bounds);
    }

    public static void DrawVerticalThumb(Graphics graphics, Rectangle bounds, ScrollBarState state)
    {
        bounds.Inflate(-4, -1);
        DrawThumb(graphics, bounds, state);
    }

    public static void DrawHorizontalThumb(Graphics graphics, Rectangle bounds, ScrollBarState state)
    {
        bounds.Inflate(-1, -4);
        DrawThumb(graphics, bounds, state);
    }

    private static void DrawThumb(Graphics graphics, Rectangle bounds, ScrollBarState state)
    {
        if (state == ScrollBarState.Disabled || bounds.Width <= 0 || bounds.Height <= 0)
            return;

        var color = state == ScrollBarState.Pressed ? ThumbPressedColor : state == ScrollBarState.Hot ? ThumbHotColor : ThumbColor;
        using (var brush = new SolidBrush(color))
            graphics.FillRectangle(brush, bounds);
    }

    /// <summary>
    /// A triangle pointing the way the button scrolls, darker when hot or pressed.
    /// </summary>
    public static void DrawArrowButton(Graphics graphics, Rectangle bounds, ScrollBarArrowButtonState state)
    {
        using (var back = new SolidBrush(TrackColor))
            graphics.FillRectangle(back, bounds);

        Color color;
        switch (state)
        {
            case ScrollBarArrowButtonState.UpDisabled:
            case ScrollBarArrowButtonState.DownDisabled:
            case ScrollBarArrowButtonState.LeftDisabled:
            case ScrollBarArrowButtonState.RightDisabled:
                color = ArrowDisabledColor;
                break;
            case ScrollBarArrowButtonState.UpPressed:
            case ScrollBarArrowButtonState.DownPressed:
            case ScrollBarArrowButtonState.LeftPressed:
            case ScrollBarArrowButtonState.RightPressed:
                color = ThumbPressedColor;
                break;
            default:
                color = ArrowColor;
                break;
        }

        var c = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
        const float r = 3.5f;
        // The states run Up, Down, Left, Right in fours from 1, then their hover states from 17.
        int direction = (int)state >= 17 ? (int)state - 17 : ((int)state - 1) / 4;
        PointF[] points;
        if (direction == 0)
            points = new[] { new PointF(c.X - r, c.Y + r / 2), new PointF(c.X + r, c.Y + r / 2), new PointF(c.X, c.Y - r / 2) };
        else if (direction == 1)
            points = new[] { new PointF(c.X - r, c.Y - r / 2), new PointF(c.X + r, c.Y - r / 2), new PointF(c.X, c.Y + r / 2) };
        else if (direction == 2)
            points = new[] { new PointF(c.X + r / 2, c.Y - r), new PointF(c.X + r / 2, c.Y + r), new PointF(c.X - r / 2, c.Y) };
        else
            points = new[] { new PointF(c.X - r / 2, c.Y - r), new PointF(c.X - r / 2, c.Y + r), new PointF(c.X + r / 2, c.Y) };

        var mode = graphics.SmoothingMode;
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        using (var brush = new SolidBrush(color))
            graphics.FillPolygon(brush, points);
        graphics.SmoothingMode = mode;
    }
}
