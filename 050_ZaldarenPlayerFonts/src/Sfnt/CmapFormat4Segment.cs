namespace Zaldaren.Player.Fonts.Sfnt;

/// <summary>
/// Segment represents first & last codepoint that glyphs are mapping.
/// Segment has a glyph id & character code relationship.
/// </summary>
internal sealed class CmapFormat4Segment
{
    private readonly ushort startCharCode;
    private readonly ushort endCharCode;
    private readonly short delta;
    private readonly ushort rangeOffset;

    /// <summary>
    /// Starting character code for the segment.
    /// </summary>
    public ushort StartCharCode => startCharCode;

    /// <summary>
    /// Ending character Code (last char to be encoded) for the segment.
    /// </summary>
    public ushort EndCharCode => endCharCode;

    /// <summary>
    /// Delta value used to calculate glyph index from character code.
    /// Calculation: glyphIndex = charCode + delta.
    /// </summary>
    public short Delta => delta;

    /// <summary>
    /// Offset is needed to calculate where to look for data in glyph array.
    /// This is useful especially in cases where character code is not same as glyph index.
    /// </summary>
    public ushort RangeOffset => rangeOffset;

    public CmapFormat4Segment(ushort startCharCode, ushort endCharCode, short delta, ushort rangeOffset = 0)
    {
        this.startCharCode = startCharCode;
        this.endCharCode = endCharCode;
        this.delta = delta;
        this.rangeOffset = rangeOffset;
    }

    public override string ToString()
    {
        return $"StartCharCode: {StartCharCode}, EndCharCode: {EndCharCode}, Delta: {Delta}, RangeOffset: {RangeOffset}";
    }
}
