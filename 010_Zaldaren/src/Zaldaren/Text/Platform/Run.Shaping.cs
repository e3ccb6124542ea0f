// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a run's construction,
// shaping and hit-testing. One glyph per character (cluster = character), left to right, no font
// fallback; a sub- or superscript run takes its font's elevated font; each character's advance is
// measured with the run's font through GDI+ (LayoutFont.CharWidth), plus the letter spacing; a tab
// advances to the next tab stop.
using System;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Text.Platform
{
    public unsafe partial class Run
    {
        public Run(CharDataRange chars, LayoutSpanStyle style, tag_SCRIPT_ITEM scriptItem, uint scriptTag, bool markerRun, LayoutFont renderFont)
        {
            this.chars = chars;
            glyphs = new GlyphDataRange();
            this.style = new CountedReference<LayoutSpanStyle>(style);
            this.renderFont = new CountedReference<LayoutFont>(renderFont);
            var item = (tag_SCRIPT_ITEM*)Module1.@new((uint)sizeof(tag_SCRIPT_ITEM));
            *item = scriptItem;
            this.scriptItem = new ScriptItemPointer(item);
            this.scriptTag = scriptTag;
            this.markerRun = markerRun;
        }

        /// <summary>
        /// Shapes the run into the line's glyph buffer, x being where the run starts on the line
        /// (for tab stops).
        /// </summary>
        public void Shape(HDC__* hdc, GlyphData* glyphData, int x, TabScanner tabScanner)
        {
            if (Image == null && Style.Elevation != Elevation.Normal)
            {
                if (!Style.Font.IsMeasured)
                {
                    Style.Font.Measure(hdc);
                }
                renderFont.Reset(Style.Font.Elevated(Style.Elevation));
            }
            GetFontMetrics(hdc);
            var shaping = new ScriptShaping(RenderFont, glyphData, chars);
            try
            {
                var advances = shaping.Advances;
                var position = x;
                using (var graphics = Graphics.FromHdc((IntPtr)hdc))
                {
                    for (var i = 0; i < chars.Count; i++)
                    {
                        var c = chars.Chars[i];
                        int advance;
                        if (Image != null)
                        {
                            advance = i == 0 ? Image.Image.Width : 0;
                        }
                        else if (c == '\t')
                        {
                            tabScanner.Position = position;
                            advance = tabScanner.CurrentTabWidth;
                        }
                        else if (c == '\r' || c == '\n')
                        {
                            advance = 0;
                        }
                        else
                        {
                            advance = RenderFont.CharWidth(graphics, c) + spacingDelta;
                        }
                        advances[i] = advance;
                        chars.Data->Widths[chars.Offset + i] = advance;
                        position += advance;
                    }
                }
                glyphs = new GlyphDataRange(glyphData, shaping.Range);
            }
            finally
            {
                shaping.Dispose();
            }
            underlinePosition = Image != null ? 0 : RenderFont.UnderlinePosition;
            underlineSize = Image != null ? 0 : RenderFont.UnderlineSize;
            UpdateWidth();
        }

        void UpdateWidth()
        {
            width = 0;
            for (var i = 0; i < glyphs.Count; i++)
            {
                width += glyphs.Advances[i];
            }
            justifiedWidth = width;
        }

        int GlyphToCharIndex(int glyphIndex)
        {
            return Math.Min(glyphIndex, chars.Count);
        }

        /// <summary>The x of a caret within the run (the caret counted from the run's start).</summary>
        public int XForCaret(Caret caret)
        {
            if (caret.CharacterIndex < 0)
            {
                return 0;
            }
            if (caret.EditIndex >= chars.Count)
            {
                return chars.Width;
            }
            return chars.WidthAt(caret.EditIndex - 1);
        }

        /// <summary>
        /// The caret nearest to x within the run: trailing a character when x is in its right half.
        /// </summary>
        public Caret CaretForX(int x)
        {
            var left = 0;
            for (var i = 0; i < chars.Count; i++)
            {
                var advance = chars.Data->Widths[chars.Offset + i];
                if (x < left + advance)
                {
                    return new Caret(i, x - left >= advance / 2 ? 1 : 0);
                }
                left += advance;
            }
            return chars.Count == 0 ? new Caret(0, 0) : new Caret(chars.Count - 1, 1);
        }
    }
}
