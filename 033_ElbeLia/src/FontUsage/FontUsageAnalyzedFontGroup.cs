/*
 * Holds the fixed result of analyzing one font group: the group, sample theme fonts, whether its
 * families are mixed, and a concrete font name, all set once by the constructor.
 */
using Zaldaren.Drawing.Theme;

namespace ElbeLia.FontUsage;

internal sealed class FontUsageAnalyzedFontGroup
{
    public FontUsageAnalyzedFontGroup(FontUsageFontGroup fontGroup, IThemeFonts sampleThemeFonts, bool hasMixedFamilies, string concreteFontName)
    {
        FontGroup = fontGroup;
        SampleThemeFonts = sampleThemeFonts;
        HasMixedFamilies = hasMixedFamilies;
        ConcreteFontName = concreteFontName;
    }

    public FontUsageFontGroup FontGroup { get; }
    public IThemeFonts SampleThemeFonts { get; }
    public bool HasMixedFamilies { get; }
    public string ConcreteFontName { get; }
}
