using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Ribbon;

/// <summary>
/// Drawing helpers shared by the renderer, the colour tables and the controls.
/// </summary>
internal static class DrawingMethods
{
    /// <summary>
    /// Mixes two colours: 0 gives <paramref name="color1"/>, 1 gives <paramref name="color2"/>.
    /// </summary>
    public static Color InterpolateColors(Color color1, Color color2, float percentage)
    {
        percentage = Math.Max(0f, Math.Min(1f, percentage));
        return Color.FromArgb(
            Mix(color1.A, color2.A, percentage),
            Mix(color1.R, color2.R, percentage),
            Mix(color1.G, color2.G, percentage),
            Mix(color1.B, color2.B, percentage));
    }

    private static int Mix(int a, int b, float percentage)
    {
        return (int)Math.Round(a + (b - a) * percentage);
    }

    /// <summary>
    /// Adds <paramref name="amount"/> to each channel of the colour (negative darkens), keeping
    /// its alpha; channels are clamped to 0..255.
    /// </summary>
    public static Color AdjustColorBrightness(Color color, int amount)
    {
        return Color.FromArgb(color.A, Clamp(color.R + amount), Clamp(color.G + amount), Clamp(color.B + amount));
    }

    private static int Clamp(int value)
    {
        return Math.Max(0, Math.Min(255, value));
    }

    /// <summary>Fills the whole drawing surface with a colour.</summary>
    public static void ClearGraphics(Graphics graphics, Color color)
    {
        graphics.Clear(color);
    }

    /// <summary>
    /// Draws a soft shadow inside <paramref name="bounds"/>: <paramref name="depth"/> nested
    /// rectangles whose alpha fades from the colour's alpha at the core to nothing at the edge.
    /// </summary>
    public static void DrawDropShadow(this Graphics graphics, Rectangle bounds, int depth, Color color)
    {
        for (int i = 0; i < depth; i++)
        {
            Rectangle r = Rectangle.Inflate(bounds, -i, -i);
            if (r.Width <= 0 || r.Height <= 0)
                break;
            int alpha = color.A * (i + 1) / depth / depth;
            using (Brush brush = new SolidBrush(Color.FromArgb(alpha, color)))
            {
                graphics.FillRectangle(brush, r);
            }
        }
    }
}
