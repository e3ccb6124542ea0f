// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the text-record surface
// records a run as a text element (its characters as code points, one glyph each, its advances in player
// units, no vertical offsets) under the record of its font, unless the run lies outside the text bounds.
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Platform
{
    internal partial class TextProviderRenderSurface
    {
        public virtual unsafe void PaintText(Run run, Color color, Size offset, int contentOffset, string underlineId)
        {
            var bounds = FindBounds(run, offset);
            if (Exclude(bounds))
            {
                return;
            }
            var font = run.RenderFont.DrawingFont;
            var fontSizePixels = -run.RenderFont.LogFont->lfHeight;
            var key = new FontRecordKey(font.Name, font.GdiCharSet, fontSizePixels, font.Style);
            if (!textRecords.FontRecords.ContainsKey(key))
            {
                textRecords.FontRecords.Add(key, new FontRecord(font.Name, font.GdiCharSet, fontSizePixels, font.Style));
            }
            var codePoints = run.Chars.CharsAsArray;
            var codePointsAsList = new List<KeyValuePair<char, char[]>>();
            var advances = new float[run.Glyphs.Count];
            var yOffsets = new float[run.Glyphs.Count];
            for (var i = 0; i < run.Glyphs.Count; i++)
            {
                codePointsAsList.Add(new KeyValuePair<char, char[]>(codePoints[i], new[] { codePoints[i] }));
                advances[i] = PixelsToPlayerUnits(run.Glyphs.Advances[i]);
                yOffsets[i] = AdjustYOffsets(0);
            }
            textRecords.TextElements.Add(new TextElement(bounds, bounds.Location, codePoints, codePointsAsList, false, advances, key, color,
                Color.Empty, null, yOffsets, codePoints, null, run.Ascent, fontSizePixels, contentOffset + run.Chars.Offset, underlineId));
        }
    }
}
