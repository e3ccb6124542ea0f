/*
 * Holds per-language counts of translated segments and of those segments that need a font
 * fallback.
 */
namespace Zaldaren.Design.Localization;

public record FontFallbackAnalyticsData
{
    public string Language { get; init; }
    public int TotalSegmentsTranslated { get; init; }
    public int SegmentsNeedingFontFallback { get; init; }
}
