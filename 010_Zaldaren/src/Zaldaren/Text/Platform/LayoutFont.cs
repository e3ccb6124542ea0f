// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: a layout font made from
// a family, size and style, measured on a device context through GDI+ (the family's cell ascent, descent
// and line spacing scaled to the context's pixels; no GDI text metrics, no Uniscribe cache, no font
// linking; a sub- or superscript font is the font at two thirds of its size, its baseline moved).
// Character advances are GDI+'s typographic widths.
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Text.Platform
{
    public unsafe partial class LayoutFont
    {
        private readonly Font font;
        private readonly Dictionary<char, int> charWidths = new Dictionary<char, int>();

        public LayoutFont(string familyName, float emSizeInPoints, FontStyle style)
            : this(familyName, emSizeInPoints, style, 0)
        {
        }

        /// <summary>A font whose baseline sits yOffset pixels lower (higher when negative).</summary>
        private LayoutFont(string familyName, float emSizeInPoints, FontStyle style, int yOffset)
        {
            this.yOffset = yOffset;
            font = new Font(familyName, emSizeInPoints, style, GraphicsUnit.Point);
            var logFontData = (tagLOGFONTW*)Module1.@new((uint)sizeof(tagLOGFONTW));
            *logFontData = default;
            logFontData->lfWeight = font.Bold ? 700 : 400;
            logFontData->lfItalic = (byte)(font.Italic ? 1 : 0);
            logFontData->lfUnderline = (byte)(font.Underline ? 1 : 0);
            logFontData->lfStrikeOut = (byte)(font.Strikeout ? 1 : 0);
            logFontData->lfCharSet = font.GdiCharSet;
            var name = font.Name;
            for (var i = 0; i < name.Length && i < 31; i++)
            {
                logFontData->lfFaceName[i] = name[i];
            }
            logFont = new LogFontPointer(logFontData);
            cache = new ScriptCachePointer(null);
            fontProperties = new ScriptFontProperties();
            fontLink = new FontLinkPointer();
            superscript = new CountedReference<LayoutFont>();
            subscript = new CountedReference<LayoutFont>();
            fallback = new CountedReference<LayoutFont>();
        }

        /// <summary>The GDI+ font the stand-in measures and draws with.</summary>
        internal Font DrawingFont => font;

        /// <summary>
        /// Measures the font at the device context's resolution; the LOGFONT's height becomes the
        /// character height in the context's pixels, as GDI asks it.
        /// </summary>
        public void Measure(HDC__* hdc)
        {
            using (var graphics = Graphics.FromHdc((IntPtr)hdc))
            {
                var family = font.FontFamily;
                var style = font.Style;
                var pixels = font.SizeInPoints * graphics.DpiY / 72f;
                var em = (float)family.GetEmHeight(style);
                ascent = (int)Math.Ceiling(family.GetCellAscent(style) * pixels / em);
                descent = (int)Math.Ceiling(family.GetCellDescent(style) * pixels / em);
                fullAscent = ascent;
                fullDescent = Math.Max(descent, (int)Math.Ceiling(family.GetLineSpacing(style) * pixels / em) - ascent);
                averageWidth = CharWidth(graphics, 'x');
                underlineSize = Math.Max(1, (int)Math.Round(pixels / 14f));
                underlinePosition = -Math.Max(1, descent / 2);
                strikeoutSize = underlineSize;
                strikeoutPosition = ascent / 3;
                logFont.GetPointer()->lfHeight = -(int)Math.Round(pixels);
            }
        }

        /// <summary>The advance of a character in the graphics' pixels.</summary>
        internal int CharWidth(Graphics graphics, char c)
        {
            lock (charWidths)
            {
                if (!charWidths.TryGetValue(c, out var width))
                {
                    using (var format = (StringFormat)StringFormat.GenericTypographic.Clone())
                    {
                        format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                        width = (int)Math.Round(graphics.MeasureString(c.ToString(), font, PointF.Empty, format).Width);
                    }
                    charWidths[c] = width;
                }
                return width;
            }
        }

        /// <summary>
        /// The measured font's superscript or subscript (made once): two thirds of its size, its
        /// baseline raised by a third of the font's ascent or lowered by a fifth of it.
        /// </summary>
        internal LayoutFont Elevated(Elevation elevation)
        {
            var reference = elevation == Elevation.Superscript ? superscript : subscript;
            if (reference.Get() == null)
            {
                var offset = elevation == Elevation.Superscript ? -ascent / 3 : ascent / 5;
                reference.Reset(new LayoutFont(font.FontFamily.Name, font.SizeInPoints * 2 / 3, font.Style, offset));
            }
            return reference.Get();
        }

        private void Cleanup()
        {
            font.Dispose();
        }
    }
}
