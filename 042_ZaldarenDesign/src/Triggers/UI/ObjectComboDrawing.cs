using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Drawing shared by the owner-drawn trigger and object drop-downs: the item height their lists are
/// sized by, and an item's text with an optional grey hint after it. The styled fonts are made once
/// per font and style and kept until DisposeResources.
/// </summary>
public static class ObjectComboDrawing
{
    /// <summary>
    /// The height of one drop-down item (the trigger combo items' default height).
    /// </summary>
    public const int ComboItemsHeight = 24;

    private const TextFormatFlags BaseFlags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;

    private static readonly Dictionary<(Font Font, FontStyle Style), Font> styledFonts = new();

    public static void DrawText(Graphics graphics, string text, string hint, Font font, bool bold, Color color, Rectangle rect, int xoffset = 0, bool ellipsis = false)
    {
        DrawText(graphics, text, hint, font, bold ? FontStyle.Bold : font.Style, color, rect, xoffset, ellipsis);
    }

    public static void DrawText(Graphics graphics, string text, string hint, Font font, FontStyle fontStyle, Color color, Rectangle rect, int xoffset = 0, bool ellipsis = false)
    {
        var flags = BaseFlags | (ellipsis ? TextFormatFlags.EndEllipsis : TextFormatFlags.Default);
        var textFont = GetFont(font, fontStyle);
        var bounds = new Rectangle(rect.X + xoffset, rect.Y, Math.Max(0, rect.Width - xoffset), rect.Height);
        TextRenderer.DrawText(graphics, text ?? string.Empty, textFont, bounds, color, flags);

        if (string.IsNullOrEmpty(hint))
        {
            return;
        }

        var textWidth = TextRenderer.MeasureText(graphics, text ?? string.Empty, textFont, bounds.Size, flags).Width;
        var hintBounds = new Rectangle(bounds.X + textWidth, bounds.Y, Math.Max(0, bounds.Width - textWidth), bounds.Height);
        TextRenderer.DrawText(graphics, hint, font, hintBounds, SystemColors.GrayText, flags | TextFormatFlags.EndEllipsis);
    }

    /// <summary>
    /// Frees the styled fonts made for drawing.
    /// </summary>
    public static void DisposeResources()
    {
        lock (styledFonts)
        {
            foreach (var styled in styledFonts.Values)
            {
                styled.Dispose();
            }

            styledFonts.Clear();
        }
    }

    private static Font GetFont(Font font, FontStyle style)
    {
        if (font.Style == style)
        {
            return font;
        }

        lock (styledFonts)
        {
            if (!styledFonts.TryGetValue((font, style), out var styled))
            {
                styled = new Font(font, style);
                styledFonts.Add((font, style), styled);
            }

            return styled;
        }
    }
}
