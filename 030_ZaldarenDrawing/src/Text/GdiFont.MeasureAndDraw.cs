using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Drawing.Text;

public partial class GdiFont
{
    /// <summary>
    /// Whether GDI can create the font: its handle can be made.
    /// </summary>
    public bool CanCreate()
    {
        try
        {
            return Handle != IntPtr.Zero;
        }
        catch (ArgumentException)
        {
            return false;
        }
        catch (ExternalException)
        {
            return false;
        }
    }

    /// <summary>
    /// The size GDI draws text in with this font and the DrawText flags (DT_ values, which the
    /// TextFormatFlags share).
    /// </summary>
    public SizeF MeasureString(string text, DrawTextFlags flags) =>
        TextRenderer.MeasureText(text, font, System.Drawing.Size.Empty, (TextFormatFlags)(int)flags);

    /// <summary>The size of the text on one line.</summary>
    public System.Drawing.Size MeasureString(string text) => TextRenderer.MeasureText(text, font);

    /// <summary>
    /// The size of the text laid out within the bounds' width with the DrawText flags (e.g.
    /// DT_WORDBREAK); a height of 0 leaves the height open.
    /// </summary>
    public System.Drawing.Size MeasureString(string text, Rectangle bounds, DrawTextFlags flags) =>
        TextRenderer.MeasureText(text, font, new System.Drawing.Size(bounds.Width, bounds.Height > 0 ? bounds.Height : int.MaxValue),
            (TextFormatFlags)(int)flags);

    /// <summary>
    /// The name of the face's style where it was identified from the font file (for example
    /// "Semibold Italic"); null where the Style flags say it all.
    /// </summary>
    public string IdentifiedStyle { get; set; }

    /// <summary>
    /// The font a GDI logical font describes; the height is in pixels of the screen, its absolute
    /// value taken as the character height (ToLogFont writes it negative).
    /// </summary>
    public static GdiFont FromLogFont(LOGFONT logFont)
    {
        using var graphics = Graphics.FromHwnd(IntPtr.Zero);
        var style = (logFont.lfWeight >= (int)FontWeight.Bold ? FontStyle.Bold : FontStyle.Regular)
            | (logFont.lfItalic != 0 ? FontStyle.Italic : FontStyle.Regular)
            | (logFont.lfUnderline != 0 ? FontStyle.Underline : FontStyle.Regular)
            | (logFont.lfStrikeOut != 0 ? FontStyle.Strikeout : FontStyle.Regular);
        var points = Math.Abs(logFont.lfHeight) * 72f / graphics.DpiY;
        return new GdiFont(logFont.lfFaceName, points, style, logFont.lfCharSet, (FontQuality)logFont.lfQuality,
            MapMode.Text, (FontPrecision)logFont.lfOutPrecision, logFont.lfWeight);
    }

    public bool Underline => font.Underline;

    /// <summary>
    /// Draws the text in the rectangle with the DrawText flags and returns the height of the text;
    /// with DT_CALCRECT it only measures.
    /// </summary>
    public int DrawString(Graphics graphics, object text, Color color, Rectangle rect, DrawTextFlags flags = DrawTextFlags.DT_NOPREFIX)
    {
        var formatFlags = (TextFormatFlags)((int)flags & ~(int)(DrawTextFlags.DT_CALCRECT | DrawTextFlags.DT_MODIFYSTRING));
        var height = TextRenderer.MeasureText(graphics, text.ToString(), font, rect.Size, formatFlags).Height;
        if ((flags & DrawTextFlags.DT_CALCRECT) == 0)
        {
            TextRenderer.DrawText(graphics, text.ToString(), font, rect, color, formatFlags);
        }
        return height;
    }

    /// <summary>
    /// Draws the text in the rectangle with the string format, through GDI+.
    /// </summary>
    public void DrawString(Graphics graphics, object text, Color color, RectangleF rect, StringFormat format)
    {
        using var brush = new SolidBrush(color);
        graphics.DrawString(text?.ToString(), font, brush, rect, format);
    }

    public Size GetTextExtent(Graphics graphics, string text, int maxWidth) =>
        TextRenderer.MeasureText(graphics, text, font, new Size(maxWidth, int.MaxValue), TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);

    public int GetTextWidth(Graphics graphics, string text, int maxWidth) => GetTextExtent(graphics, text, maxWidth).Width;
}
