using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// A painted progress bar: the part from Minimum to Position is filled with a gradient of the bar
/// colours (lighter at the edges, ColorBarCenter in the middle), with a text at its left and its
/// right. SteepDistance, when not 0, draws the bar in steps of that many pixels.
/// </summary>
[ToolboxItem(false)]
public class SmoothProgressBar : Control
{
    private int minimum;
    private int maximum = 100;
    private int position;
    private string textLeft = string.Empty;
    private string textRight = string.Empty;

    public SmoothProgressBar()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    public int Minimum { get => minimum; set { minimum = value; Invalidate(); } }

    public int Maximum { get => maximum; set { maximum = value; Invalidate(); } }

    /// <summary>The value shown, kept between Minimum and Maximum.</summary>
    public int Position
    {
        get => position;
        set { position = Math.Max(minimum, Math.Min(maximum, value)); Invalidate(); }
    }

    public Color ColorBackGround { get; set; } = Color.White;

    public Color ColorBarBorder { get; set; } = Color.FromArgb(196, 196, 196);

    public Color ColorBarCenter { get; set; } = Color.FromArgb(227, 227, 227);

    public Color ColorText { get; set; } = Color.Black;

    public GradientMode GradientStyle { get; set; } = GradientMode.Vertical;

    public byte SteepDistance { get; set; }

    public ProgressBarStyle Style { get; set; } = ProgressBarStyle.Continuous;

    public TextRenderingHint TextRendingMode { get; set; } = TextRenderingHint.SystemDefault;

    public bool TextShadow { get; set; }

    public string TextLeft { get => textLeft; set { textLeft = value ?? string.Empty; Invalidate(); } }

    public string TextRight { get => textRight; set { textRight = value ?? string.Empty; Invalidate(); } }

    protected override void OnPaint(PaintEventArgs e)
    {
        var g = e.Graphics;
        var bounds = ClientRectangle;
        using (var back = new SolidBrush(ColorBackGround))
            g.FillRectangle(back, bounds);

        var range = maximum - minimum;
        var width = range > 0 ? (int)((long)(position - minimum) * (bounds.Width - 2) / range) : 0;
        if (SteepDistance > 0)
            width -= width % SteepDistance;
        if (width > 0 && bounds.Height > 2)
        {
            var bar = new Rectangle(bounds.X + 1, bounds.Y + 1, width, bounds.Height - 2);
            var edge = ControlPaint.Light(ColorBarCenter);
            var horizontal = GradientStyle is GradientMode.Horizontal or GradientMode.HorizontalCenter;
            using var brush = new LinearGradientBrush(bar, edge, edge,
                horizontal ? LinearGradientMode.Horizontal : GradientStyle == GradientMode.Diagonal ? LinearGradientMode.ForwardDiagonal : LinearGradientMode.Vertical);
            brush.InterpolationColors = new ColorBlend
            {
                Colors = new[] { edge, ColorBarCenter, edge },
                Positions = new[] { 0f, 0.5f, 1f },
            };
            g.FillRectangle(brush, bar);
        }
        using (var border = new Pen(ColorBarBorder))
            g.DrawRectangle(border, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);

        g.TextRenderingHint = TextRendingMode;
        var text = bounds;
        text.Inflate(-4, 0);
        DrawText(g, textLeft, text, StringAlignment.Near);
        DrawText(g, textRight, text, StringAlignment.Far);
        if (!string.IsNullOrEmpty(Text))
            DrawText(g, Text, text, StringAlignment.Center);
    }

    private void DrawText(Graphics g, string text, Rectangle bounds, StringAlignment alignment)
    {
        if (string.IsNullOrEmpty(text))
            return;
        using var format = new StringFormat { Alignment = alignment, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };
        if (TextShadow)
        {
            var shadow = bounds;
            shadow.Offset(1, 1);
            using var shadowBrush = new SolidBrush(Color.FromArgb(96, Color.Black));
            g.DrawString(text, Font, shadowBrush, shadow, format);
        }
        using var brush = new SolidBrush(ColorText);
        g.DrawString(text, Font, brush, bounds, format);
    }
}
