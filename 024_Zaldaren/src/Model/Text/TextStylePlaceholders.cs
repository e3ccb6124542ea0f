using System;
using System.Linq;

namespace Zaldaren.Model.Text;

/// <summary>
/// The font names that stand for the theme's major (headings) and minor (body) fonts until a
/// theme resolves them.
/// </summary>
public static class TextStylePlaceholders
{
    public static readonly string[] PlaceHolderFonts = { "+major", "+minor" };

    public static bool IsPlaceholder(this string fontName) => PlaceHolderFonts.Contains(fontName, StringComparer.Ordinal);
}
