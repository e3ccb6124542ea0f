/*
 * Holds one run of characters sharing a style, turns it into glyphs with a primary or fallback
 * font, and answers measurement and caret questions about the result. Shape is the entry point.
 * ShapeGlyphs tries the style's font or its superscript/subscript variant, then a font mapped by
 * the font loader, and may instead return lengths at which the caller should split the run and
 * shape each piece again. Once shaped, placements and widths are filled. Caret hit testing,
 * decorations and the cached GlyphRun all read those glyphs afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Utility;
using Zaldaren.Model.Text;
using SharpDX.DirectWrite;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class Run : IDisposable
    {
        private readonly IFontCache fontCache;
        private readonly FontLoader fontLoader;
        /// <summary>
        /// Style and render font are held through counted references that Dispose releases;
        /// Reassign swaps the font through the same reference.
        /// </summary>
        private readonly CountedReference<LayoutSpanStyle> style;
        private readonly CountedReference<LayoutFont> renderFont;
        private GlyphRun glyphRun;
        public CharDataRange Chars { get; }
        public GlyphDataRange Glyphs { get; private set; }
        public LayoutSpanStyle Style => style.Get();
        public IImageGlyph Image => Style.Image;
        public LayoutFont RenderFont => renderFont.Get();

        public byte BidiLevel
        {
            get { return Chars.BidiLevel; }
            set { Chars.BidiLevel = value; }
        }

        public float Width { get; private set; }
        public float MaxAdvanceWidth { get; private set; }

        /// <summary>
        /// Image runs use the image height for height, ascent, full ascent and full height, with
        /// descent, line gap and offset zero, so the image sits wholly above the baseline.
        /// </summary>
        public float Height => Image?.Image.Height ?? RenderFont.Height;
        public float Ascent => Image?.Image.Height ?? RenderFont.Ascent;
        public float Descent => Image == null ? RenderFont.Descent : 0.0f;
        public float LineGap => Image == null ? RenderFont.LineGap : 0.0f;
        public float YOffset => Image == null ? RenderFont.YOffset : 0.0f;
        public float FullAscent => Image?.Image.Height ?? RenderFont.FullAscent;
        public float FullDescent => Image == null ? RenderFont.FullDescent : 0.0f;
        public float FullHeight => Image?.Image.Height ?? RenderFont.FullHeight;
        public float JustifiedWidth { get; private set; }

        public float TrailingWhitespaceWidth
        {
            get
            {
                if (Image != null)
                    return 0.0f;

                // Image runs report no trailing whitespace. Example: advances 5, 7, 3, 3 where the
                // last two glyphs map to spaces give 6.
                var width = 0.0f;
                // Walks back from the last glyph while the character that glyph maps to is
                // whitespace.
                for (var i = Glyphs.Count - 1; 0 <= i && Chars.IsWhiteSpace(Glyphs.SafeToCharIndex(i, Chars)); i--)
                    width += Glyphs.Advances[i];
                return width;
            }
        }

        public bool MarkerRun { get; }
        public float UnderlinePosition { get; set; }
        public float UnderlineSize { get; set; }

        /// <summary>
        /// Ligatures are shown only when the spacing factor is zero within 1e-5.
        /// </summary>
        public bool ShowLigatures => FloatingPointHelper.Equal(Style.SpacingFactor, 0, 0.00001);

        /// <summary>
        /// Pairs each glyph with the characters mapping to it, consuming characters in order while
        /// their glyph index equals the current glyph. Example: an 'ffi' ligature shaped as one
        /// glyph yields one entry with all three characters. The key is the glyph id converted to
        /// char, not a text character.
        /// </summary>
        public List<KeyValuePair<char, char[]>> GlyphsToCharMap
        {
            get
            {
                var retList = new List<KeyValuePair<char, char[]>>();
                var charsArray = Chars.CharsAsArray;
                var startingIndex = 0;
                //Loop through the glyph array.
                for (var i = 0; i < Glyphs.Count; i++)
                {
                    var backingChars = new List<char>();
                    while (startingIndex < charsArray.Length && CharToGlyphIndex(startingIndex) == i)
                    {
                        backingChars.Add(charsArray[startingIndex]);
                        startingIndex++;
                    }
                    retList.Add(new KeyValuePair<char, char[]>(Convert.ToChar(Glyphs.Glyphs[i]), backingChars.ToArray()));
                }
                return retList;
            }
        }

        private bool UsingFallbackFont { get; set; }

        public int CharToGlyphIndex(int charIndex)
        {
            // Chars.Count is accepted as the end position and maps to Glyphs.Count, one past the
            // last glyph.
            return charIndex == Chars.Count ? Glyphs.Count : Chars.ToGlyphIndex[charIndex];
        }

        public Caret CaretForX(float x)
        {
            var rtl = DirectWriteUtils.IsRightToLeft(BidiLevel);
            var currentXPos = 0.0f;
            // Walks characters in visual order, reversed for right-to-left, giving each an equal
            // share of its cluster's advance until the running total passes x.
            for (var i = 0; i < Chars.Count; i++)
            {
                var charIndex = rtl ? Chars.Count - 1 - i : i;
                var clusterInfo = ClusterInfo(charIndex);
                var clusterWidth = 0.0f;
                for (int j = clusterInfo.GlyphRange.Begin; j < clusterInfo.GlyphRange.End; j++)
                    clusterWidth += Glyphs.Advances[j];
                var averageCharWidth = clusterWidth / clusterInfo.CharRange.Length;
                currentXPos += averageCharWidth;
                if (x < currentXPos)
                {
                    // Free caret: it goes after the character when x is in that character's second
                    // half for left-to-right text, reversed for right-to-left. Example: LTR
                    // characters 10 wide, x = 17: total reaches 20 at index 1, 20 - 17 = 3 < 5, so
                    // Caret(1, 1); x = 14 gives Caret(1, 0).
                    if (!Chars.CaretRestrictedToClusters(charIndex))
                    {
                        var isClosestChar = currentXPos - x < averageCharWidth / 2;
                        var isTrailing = isClosestChar ? !rtl : (rtl ? true : false);
                        return new Caret(charIndex, isTrailing ? 1 : 0);
                    }
                    // Cluster-restricted caret sits before or after the whole cluster; it goes
                    // after it (left-to-right) only when x is in the cluster's second half and the
                    // characters up to this one cover more than half its width.
                    var charWidth = (charIndex - clusterInfo.CharRange.Begin + 1) * averageCharWidth;
                    var isTrue = (currentXPos - x < clusterWidth / 2) && (charWidth > clusterWidth / 2);
                    return new Caret(clusterInfo.CharRange.Begin,
                        isTrue ? (!rtl ? clusterInfo.CharRange.Length : 0) : (!rtl ? 0 : clusterInfo.CharRange.Length));
                }
            }
            // x beyond the run: right-to-left runs return the start position; left-to-right runs
            // return the trailing side of the last character, or of the whole last cluster when
            // carets are restricted to clusters.
            if (rtl)
                return new Caret(0, 0);

            var caretPosition = Chars.CaretRestrictedToClusters(Chars.Count - 1)
                ? ClusterInfo(Chars.Count - 1).CharRange.Length
                : 1;
            return new Caret(Chars.Count - caretPosition, caretPosition);
        }

        private CharClusterInfo ClusterInfo(int charIndex)
        {
            // Despite the names, end walks back to the cluster's first glyph and start forward to
            // the next cluster start or Glyphs.Count, giving glyphs [end, start) and the matching
            // characters. The backward walk requires the first glyph to be a cluster start.
            var clusterGlyphIndex = Chars.ToGlyphIndex[charIndex];
            var start = clusterGlyphIndex;
            var end = clusterGlyphIndex;
            // find start and end glyph boundary in the run
            while (!Glyphs.Props[end].IsClusterStart)
                end--;
            start++;
            while (start < Glyphs.Count && !Glyphs.Props[start].IsClusterStart)
                start++;
            // map them back to chars
            var charBegin = Glyphs.SafeToCharIndex(end, Chars);
            var charEnd = start < Glyphs.Count ? Glyphs.SafeToCharIndex(start, Chars) : Chars.Count;

            return new CharClusterInfo(new Range(charBegin, charEnd), new Range(end, start));
        }

        public float XForCaret(Caret caretPosition)
        {
            var rtl = DirectWriteUtils.IsRightToLeft(BidiLevel);
            // A negative character index means the start edge, an edit index at or past the end
            // the end edge; right-to-left runs map these to the full width and to 0.
            if (caretPosition.CharacterIndex < 0)
                return rtl ? Glyphs.Advances.Sum() : 0.0f;
            if (caretPosition.EditIndex >= Chars.Count)
                return rtl ? 0.0f : Glyphs.Advances.Sum();
            var glyphIndex = Chars.ToGlyphIndex[caretPosition.EditIndex];
            // Left-to-right x sums the advances before the glyph; right-to-left x sums those from
            // the glyph to the end.
            var xPosition = rtl ? Glyphs.Advances.Skip(glyphIndex).Sum() : Glyphs.Advances.Take(glyphIndex).Sum();

            // account for composite characters that span multiple caret positions within the range, offset within those composite characters
            if (Glyphs.SafeToCharIndex(glyphIndex, Chars) != caretPosition.EditIndex)
            {
                var glyphEditIndex = glyphIndex + 1 < Glyphs.Count ? Glyphs.SafeToCharIndex(glyphIndex + 1, Chars) : Chars.Count;
                // Interpolates inside a glyph shared by several characters. Example: a 3-character
                // ligature with advance 30 after 20 of advances, caret on its second character: 20
                // + 1 × 30 / 3 = 30. Max(1, …) keeps the divisor positive.
                var compositeCharWidth = Math.Max(1, glyphEditIndex - Glyphs.SafeToCharIndex(glyphIndex, Chars));
                xPosition += (rtl ? -1 : 1) * (caretPosition.EditIndex - Glyphs.SafeToCharIndex(glyphIndex, Chars)) * Glyphs.Advances[glyphIndex] / compositeCharWidth;
            }

            return xPosition;
        }

        /// <summary>
        /// No render font is chosen and the fallback flag starts false; Shape picks the font.
        /// </summary>
        public Run(CharDataRange chars, ISpanStyle style, IFontCache fontCache,
            IColorFactory colorFactory, bool markerRun, FontLoader fontLoader)
            : this(chars, new LayoutSpanStyle(style, fontCache, colorFactory, fontLoader), fontCache, 
                  markerRun, fontLoader, null, false)
        {
        }

        public Run(CharDataRange chars, LayoutSpanStyle style, IFontCache fontCache, bool markerRun, 
                    FontLoader fontLoader, LayoutFont renderFont, bool usingFallbackFont)
        {
            this.fontCache = fontCache;
            this.fontLoader = fontLoader;
            Chars = chars;
            // Glyphs start empty until shaping assigns real glyph data.
            Glyphs = new GlyphDataRange();
            this.style = new CountedReference<LayoutSpanStyle>(style);
            this.renderFont = new CountedReference<LayoutFont>(renderFont);
            UsingFallbackFont = usingFallbackFont;
            MarkerRun = markerRun;
        }

        public void Dispose()
        {
            style.Dispose();
            renderFont.Dispose();
        }

        /// <summary>
        /// Returns run lengths when the run must be split and each piece shaped again; null means
        /// this run now has placements and widths.
        /// </summary>
        public IList<int> Shape(GlyphData glyphData, float previousWidth, TabScanner tabScanner)
        {
            var shapeBoundariesOrNull = ShapeGlyphs(glyphData);
            if (shapeBoundariesOrNull != null)
                return shapeBoundariesOrNull;

            var font = RenderFont ?? Style.Font;

            // Cluster starts are updated before placements; with no font, placements are skipped
            // but widths are still recomputed from the current advances.
            Chars.UpdateClusterStarts(Glyphs);
            if (font != null)
            {
                Chars.GetGlyphPlacements(
                    Glyphs,
                    previousWidth,
                    MarkerRun,
                    tabScanner,
                    font.FontFace,
                    font.FontSizeInDip,
                    DirectWriteUtils.ConvertPointToDIP(Style.SpacingFactor),
                    Style.AllCaps);
            }
            UpdateWidth();

            return null;
        }

        /// <summary>
        /// Needs a render font, since it builds GlyphRun to find the face actually used.
        /// </summary>
        public string FallbackFontName
        {
            // Find the font name based on style for the fallback font given glyphRun, fontCollectionAndIndex, baseFontName
            get
            {
                // Get actual Font from Glyph Run FontFace
                using (var newFont = fontLoader.GetFontFromFontFace(GlyphRun.FontFace))
                {
                    return fontLoader.CalculateActualFontFamilyName(GlyphRun, newFont, Style.Font.GdiFontName);
                }
            }
        }

        private IList<int> ShapeGlyphs(GlyphData glyphData)
        {
            var fontPrior = RenderFont ?? Style.Font;
            if (fontPrior == null)
                return null;

            if (Style.Elevation == Elevation.Superscript)
                fontPrior = fontPrior.Superscript;
            if (Style.Elevation == Elevation.Subscript)
                fontPrior = fontPrior.Subscript;

            var prior = new ScriptShaping(fontPrior, glyphData, Chars, Style);
            // When primary shaping comes back committed, its glyphs and font are kept and Shape
            // computes placements.
            if (prior.IsCommitted)
            {
                Reassign(prior, fontPrior);
                return null;
            }

            // With only some glyphs missing, the result is committed and may be cut into lengths
            // so missing parts are shaped separately; the glyphs are released before those lengths
            // are returned.
            if (!prior.AllGlyphsMissing)
            {
                prior.Commit();

                Glyphs = prior;
                var split = prior.SplitIntoFallbackLengths();
                if (split != null)
                {
                    ReleaseGlyphs();
                    return split;
                }
            }

            // The font loader maps the run's text to another font; a committed result from it
            // marks the run as using a fallback font.
            var fontPost = fontLoader.CreateMappedFont(new string(Chars.CharsAsArray), fontPrior);
            if (fontPost != null)
            {
                var post = new ScriptShaping(fontPost, glyphData, Chars, Style);
                if (post.IsCommitted)
                {
                    Reassign(post, fontPost);
                    UsingFallbackFont = true;
                    return null;
                }

                if (!post.AllGlyphsMissing)
                {
                    post.Commit();

                    Glyphs = post;
                    var split = post.SplitIntoFallbackLengths();
                    if (split != null)
                    {
                        ReleaseGlyphs();
                        return split;
                    }
                }
            }
            else if (Chars.Count > 1) // char could not be mapped by the fallback font
            {
                // If not length one, try each char individually via the fallback font
                if (Glyphs.IsAttached)
                    ReleaseGlyphs();
                // With no mapped font, a multi-character run is split into its first character and
                // the rest so each is retried; a single character falls through.
                return new List<int> {1, Chars.Count - 1};
            }

            // No usable fallback font was found and no more substitutions are possible.
            if (!prior.IsCommitted)
                prior.Commit();
            // Last resort: the primary shaping is kept with the style's own font as render font,
            // not the superscript or subscript variant.
            Reassign(prior, Style.Font);

            return null;
        }

        private void Reassign(GlyphDataRange glyphRanges, LayoutFont layoutFont)
        {
            Glyphs = glyphRanges;
            renderFont.Reset(layoutFont);
        }

        private void UpdateWidth()
        {
            // Width and JustifiedWidth are both the sum of advances and MaxAdvanceWidth the
            // largest single advance; an empty run gives zeros.
            MaxAdvanceWidth = 0;
            Width = 0;
            JustifiedWidth = 0;
            for (var i = 0; i < Glyphs.Count; i++)
            {
                Width += Glyphs.Advances[i];
                JustifiedWidth += Glyphs.Advances[i];
                MaxAdvanceWidth = Math.Max(MaxAdvanceWidth, Glyphs.Advances[i]);
            }
        }

        public void ReleaseGlyphs()
        {
            // Frees the glyph storage, then detaches it, so Glyphs needs a new range before
            // further use.
            Glyphs.Deallocate();
            Glyphs.Detach();
        }

        public Run Sub(Range subRange)
        {
            // The sub-run shares style, render font and fallback flag but starts with empty
            // glyphs, so it must be shaped again.
            var sub = new Run(Chars.Sub(subRange), Style, fontCache, MarkerRun, fontLoader, RenderFont, UsingFallbackFont);
            return sub;
        }

        /// <summary>
        /// Built on first access from copies of the glyph arrays and the current Width, then kept;
        /// read it only after shaping and width updates are done.
        /// </summary>
        public GlyphRun GlyphRun => glyphRun
                                    ?? (glyphRun =
                                        new GlyphRun(new SharpDX.DirectWrite.GlyphRun
                                        {
                                            FontSize = RenderFont.FontSizeInDip,
                                            FontFace = RenderFont.FontFace,
                                            Advances = Glyphs.Advances.ToArray(),
                                            BidiLevel = Chars.BidiLevel,
                                            Indices = Glyphs.Glyphs.ToArray(),
                                            IsSideways = false,
                                            Offsets = Glyphs.Offsets.ToArray()
                                        },
                                        Glyphs.ToCharIndex.ToArray(),
                                        Width,
                                        Style.IsBold, Style.IsItalic, Style.AllCaps, UsingFallbackFont));

        public GlyphRunDescription GetGlyphRunDescription()
        {
            var charsAsString = new string(Chars.CharsAsArray);
            // Upper-cases the text for all-caps styles so the description matches the shaped
            // characters.
            if (Style.AllCaps)
                charsAsString = StringExtensions.ChangeCase(charsAsString, TextCase.Upper); //Make it all-caps

            return new GlyphRunDescription
            {
                ClusterMap = System.IntPtr.Zero,
                LocaleName = string.Empty,
                Text = charsAsString,
                TextPosition = Chars.Offset
            };
        }

        public Strikethrough GetStrikethrough()
        {
            return new Strikethrough
            {
                FlowDirection = (BidiLevel == 0
                    ? SharpDX.DirectWrite.FlowDirection.LeftToRight
                    : SharpDX.DirectWrite.FlowDirection.RightToLeft),
                LocaleName = string.Empty,
                MeasuringMode = SharpDX.Direct2D1.MeasuringMode.Natural,
                Offset = -RenderFont.StrikeoutPosition,
                ReadingDirection = SharpDX.DirectWrite.ReadingDirection.LeftToRight,
                Thickness = RenderFont.StrikeoutSize,
                Width = Width
            };
        }

        public Underline GetUnderline()
        {
            // When the font's strikeout position is zero within 1e-5, the underline uses offset 0
            // and the strikeout thickness instead of the run's own UnderlinePosition and
            // UnderlineSize.
            var isZeroUnderlinePosition = FloatingPointHelper.Equal(0, RenderFont.StrikeoutPosition, 0.00001);
            return new Underline
            {
                FlowDirection = (BidiLevel == 0
                    ? SharpDX.DirectWrite.FlowDirection.LeftToRight
                    : SharpDX.DirectWrite.FlowDirection.RightToLeft),
                LocaleName = string.Empty,
                MeasuringMode = SharpDX.Direct2D1.MeasuringMode.Natural,
                Offset = isZeroUnderlinePosition ? 0 : -UnderlinePosition,
                ReadingDirection = SharpDX.DirectWrite.ReadingDirection.LeftToRight,
                Thickness = isZeroUnderlinePosition ? RenderFont.StrikeoutSize : UnderlineSize,
                Width = Width
            };
        }

        public void UpdateJustifiedWidth()
        {
            // Recomputes all three widths, so any change made to the advances since shaping is
            // reflected.
            UpdateWidth();
        }
    }
}
