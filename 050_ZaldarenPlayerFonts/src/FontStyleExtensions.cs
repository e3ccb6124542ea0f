using System.Windows;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Player.Fonts;

public static class FontStyleExtensions
{
    /// <summary>
    /// Converts a WPF <see cref="System.Windows.FontStyle" /> to a GDI+ <see cref="System.Drawing.FontStyle" />
    /// .
    /// </summary>
    public static FontStyle ToGdiFontStyle(this System.Windows.FontStyle wpfFontStyle)
    {
        // Oblique also maps to Italic because GDI+ has no oblique style.
        if (wpfFontStyle == FontStyles.Italic)
        {
            return FontStyle.Italic;
        }

        if (wpfFontStyle == FontStyles.Oblique)
        {
            return FontStyle.Italic;
        }

        return FontStyle.Regular; // FontStyles.Normal
    }
}
