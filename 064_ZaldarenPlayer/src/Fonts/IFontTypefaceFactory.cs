/*
 * Creates font typefaces either from DirectWrite font data or from a GDI family name, style and
 * character set.
 */
using System.Drawing;
using Zaldaren.Drawing.DirectWrite;

namespace Zaldaren.Player.Fonts;

internal interface IFontTypefaceFactory
{
    IFontTypeface CreateDirectWrite(DirectWriteFontData fontData);

    IFontTypeface CreateGdi(string familyName, FontStyle style, int charSet);
}
