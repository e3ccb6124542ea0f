using System.Threading;

namespace Zaldaren.Translation;

/// <summary>
/// Counts, over one translation run, the segments translated and those whose translated text
/// needs a fallback font.
/// </summary>
public sealed class FontFallbackAnalytics
{
    private int totalSegmentsTranslated;
    private int segmentsNeedingFontFallback;

    public int TotalSegmentsTranslated => totalSegmentsTranslated;

    public int SegmentsNeedingFontFallback => segmentsNeedingFontFallback;

    public void RecordSegmentTranslated() => Interlocked.Increment(ref totalSegmentsTranslated);

    public void RecordFontFallbackNeeded() => Interlocked.Increment(ref segmentsNeedingFontFallback);
}
