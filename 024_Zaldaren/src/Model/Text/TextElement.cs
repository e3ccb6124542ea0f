using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// One run of laid-out text recorded for publishing: where it sits, its glyphs (glyph ids carried
/// as chars when UseGlyphIndex is set) with the code points behind them, their advances and
/// vertical offsets, the font it names by key, its colours, and the text position and id it
/// belongs to.
/// </summary>
[Serializable]
public sealed class TextElement
{
    public TextElement(RectangleF bounds, PointF referencePoint, char[] codePoints, IList<KeyValuePair<char, char[]>> codePointsAsList,
        bool computeGlyphIdAsIndex, float[] advances, IFontRecordKey fontKey, Color foreColor, Color backColor, int[] wordIndices,
        float[] yOffsets, char[] actualCodePoints, object unused, float ascent, float fontHeight, int? textPosition, string refId)
    {
        Bounds = bounds;
        ReferencePoint = referencePoint;
        CodePoints = codePoints;
        CodePointsAsList = codePointsAsList;
        UseGlyphIndex = computeGlyphIdAsIndex;
        Advances = advances;
        FontKey = fontKey;
        ForeColor = foreColor;
        BackColor = backColor;
        WordIndices = wordIndices;
        YOffsets = yOffsets;
        ActualCodePoints = actualCodePoints;
        Ascent = ascent;
        FontHeight = fontHeight;
        TextPosition = textPosition;
        RefId = refId;
    }

    public RectangleF Bounds { get; }

    public PointF ReferencePoint { get; }

    public char[] CodePoints { get; }

    /// <summary>
    /// Each glyph with the code points it stands for.
    /// </summary>
    public IList<KeyValuePair<char, char[]>> CodePointsAsList { get; }

    public bool UseGlyphIndex { get; }

    public float[] Advances { get; }

    public IFontRecordKey FontKey { get; }

    public Color ForeColor { get; }

    public Color BackColor { get; }

    public int[] WordIndices { get; }

    public float[] YOffsets { get; }

    public char[] ActualCodePoints { get; }

    public float Ascent { get; }

    public float FontHeight { get; }

    public int? TextPosition { get; }

    public string RefId { get; }
}
