/*
 * Creates GDI fonts. An installed family gets a font with family-specific quality. If the family
 * is not installed, or the font reports it cannot be created, a font in a fixed fallback family at
 * the same size and style is returned instead, without a further check.
 */
using System.Drawing;

namespace Zaldaren.Text
{
    public class FontFactory : IFontFactory
    {
        public virtual Zaldaren.Drawing.Text.GdiFont Create(string familyName, float emSize, FontStyle style)
        {
            Zaldaren.Drawing.Text.GdiFont gdiFont = null;
            if (Zaldaren.Drawing.Text.Fonts.IsInstalled(familyName))
            {
                gdiFont = new Zaldaren.Drawing.Text.GdiFont(familyName, emSize, style, 1, QualityForFont(familyName), Zaldaren.Runtime.InteropServices.MapMode.MM_TEXT, Zaldaren.Drawing.Text.FontPrecision.OUT_DEFAULT_PRECIS);
            }

            if (gdiFont is null || !gdiFont.CanCreate())
                gdiFont = new Zaldaren.Drawing.Text.GdiFont("Arial", emSize, style, 1, Zaldaren.Drawing.Text.FontQuality.FONT_QUALITY_CLEARTYPE, Zaldaren.Runtime.InteropServices.MapMode.MM_TEXT, Zaldaren.Drawing.Text.FontPrecision.OUT_DEFAULT_PRECIS);

            return gdiFont;
        }

        private Zaldaren.Drawing.Text.FontQuality QualityForFont(string fontName)
        {
            // One family name, matched exactly and case-sensitively, gets natural ClearType; every
            // other family gets plain ClearType.
            if (fontName == "Century Gothic")
            {
                return Zaldaren.Drawing.Text.FontQuality.FONT_QUALITY_CLEARTYPE_NATURAL;
            }
            return Zaldaren.Drawing.Text.FontQuality.FONT_QUALITY_CLEARTYPE;
        }
    }
}
