using System.Drawing;
using System.Drawing.Text;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// Text drawn centred in a rectangle in the largest font size that fits it.
/// </summary>
public static partial class ImagingHelper
{
    /// <summary>
    /// Draws text centred in rect in the largest size, from fontSize (points) down, at which it
    /// fits (on one line when singleLine); returns that size, which the caller may pass as the
    /// next start.
    /// </summary>
    public static int DrawTextToFit(this Graphics graphics, int fontSize, Rectangle rect, Color color,
        FontStyle style = FontStyle.Regular, bool singleLine = false, string text = "", string fontName = null)
    {
        return DrawTextToFit(graphics, fontSize, GraphicsUnit.Point, rect, color, style, singleLine, text, fontName);
    }

    /// <summary>
    /// Draws text centred in rect in the largest size, from the rectangle's height (pixels) down,
    /// at which it fits on one line.
    /// </summary>
    public static void DrawTextToFit(Graphics graphics, Rectangle rect, Color color, string text, string fontName)
    {
        DrawTextToFit(graphics, rect.Height, GraphicsUnit.Pixel, rect, color, FontStyle.Bold, true, text, fontName);
    }

    private static int DrawTextToFit(Graphics graphics, int size, GraphicsUnit unit, Rectangle rect, Color color,
        FontStyle style, bool singleLine, string text, string fontName)
    {
        fontName ??= SystemFonts.DefaultFont.FontFamily.Name;
        using var format = new StringFormat
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            FormatFlags = singleLine ? StringFormatFlags.NoWrap : 0,
        };

        for (size = System.Math.Max(size, 1); ; size--)
        {
            using var font = new Font(fontName, size, style, unit);
            var measured = singleLine
                ? graphics.MeasureString(text, font, PointF.Empty, format)
                : graphics.MeasureString(text, font, rect.Width, format);
            if (size == 1 || (measured.Width <= rect.Width && measured.Height <= rect.Height))
            {
                graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                using var brush = new SolidBrush(color);
                graphics.DrawString(text, font, brush, rect, format);
                return size;
            }
        }
    }
}
