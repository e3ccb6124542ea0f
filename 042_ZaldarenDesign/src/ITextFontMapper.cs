/*
 * Converts between font placeholder names and real font names, in both directions.
 */
namespace Zaldaren.Design;

public interface ITextFontMapper
{
    string MapPlaceholderToFontName(string fontName, bool includeThemeFontSuffix = false);

    string MapFontNameToPlaceholder(string fontName);
}
