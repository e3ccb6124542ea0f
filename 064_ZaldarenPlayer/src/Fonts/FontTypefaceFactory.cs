using Zaldaren.Drawing.DirectWrite;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Player.Fonts;

/// <summary>
/// The default typeface factory of <see cref="Woff"/>: a DirectWrite typeface over the matched font
/// file, or a GDI typeface by family name.
/// </summary>
internal sealed class FontTypefaceFactory : IFontTypefaceFactory
{
    public IFontTypeface CreateDirectWrite(DirectWriteFontData fontData) => new DirectWriteFontTypeface(fontData);

    public IFontTypeface CreateGdi(string familyName, FontStyle style, int charSet) => new GdiFontTypeface(familyName, style, charSet);
}
