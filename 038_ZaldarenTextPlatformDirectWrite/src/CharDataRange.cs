/*
 * Views one slice of the text's per-character arrays through SubArray windows that start at
 * Range.Begin: characters, the character-to-glyph map, cumulative widths, shaping properties and
 * cluster-start flags. GetGlyphs shapes the slice and copies the cluster map and text properties
 * back into the shared ICharData arrays. GetGlyphPlacements reads that map, so it must run after
 * GetGlyphs. It turns glyph advances into running per-character widths and expands tabs. WidthAt,
 * IndexForX and BreakIndex read those widths to fit text into a line. Split cuts the slice at
 * chosen characters and into chunks of at most 10000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Utility;
using PropsT = SharpDX.DirectWrite.ShapingTextProperties;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class CharDataRange
    {
        public ICharData Data => TextAnalysis.CharData;
        public Range Range { get; }
        public int Count => Range.Length;

        public SubArray<char> Chars { get; }
        public char[] CharsAsArray => Chars.ToArray();
        public SubArray<short> ToGlyphIndex { get; }
        public SubArray<float> CumulativeWidths { get; }
        public SubArray<PropsT> Props { get; }
        /// <summary>
        /// Takes the bidi ranges of the whole text that intersect this slice and shifts them to
        /// slice-relative positions. They are not clipped, so a range that starts before Begin gets
        /// a negative start.
        /// </summary>
        public IEnumerable<Range> BidiRanges =>
            from range in TextAnalysis.BidiRanges.Keys
            where range.Intersects(Range)
            select range.Offset(-Range.Begin);
        /// <summary>
        /// Takes the keys that Sub returns from the script analyses for this range and rebases them
        /// to slice-relative positions; Repeat only wraps each key in a one-element sequence.
        /// </summary>
        public IEnumerable<Range> ScriptRanges =>
            from kvp in TextAnalysis.ScriptAnalyses.Sub(Range)
            from range in Enumerable.Repeat(kvp.Key, 1)
            select range.Offset(-Range.Begin);

        /// <summary>
        /// Running width reached just before the slice. Index -1 reads the element before the
        /// window, which holds an absolute total because GetGlyphPlacements adds PriorWidth into
        /// every total it stores.
        /// </summary>
        public float PriorWidth => Offset == 0 ? 0 : CumulativeWidths[-1];
        /// <summary>
        /// Width of this slice alone; an empty slice asks for WidthAt(-1), which is 0.
        /// </summary>
        public float Width => WidthAt(Count - 1);
        /// <summary>
        /// Index where trailing whitespace begins, counting back from the end. For example "ab  "
        /// gives 2, and an empty or all-whitespace slice gives 0.
        /// </summary>
        public int TrailingWhitespaceIndex
        {
            get
            {
                for (var index = Count; 0 < index; index--)
                {
                    if (!IsWhiteSpace(index - 1))
                    {
                        return index;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Subtracts the width up to the last non-whitespace character from the total. With no such
        /// character, WidthAt(-1) is 0, so the whole width counts as trailing whitespace.
        /// </summary>
        public float TrailingWhitespaceWidth => Width - WidthAt(TrailingWhitespaceIndex - 1);
        public int Offset => Range.Begin;

        public byte BidiLevel
        {
            get => TextAnalysis.GetBidiLevel(Range);
            set => TextAnalysis.SetBidiLevel(Range, value);
        }

        /// <summary>
        /// True when the analysis reports Default shaping for this range.
        /// </summary>
        public bool Visual => TextAnalysis.GetShaping(Range) == SharpDX.DirectWrite.ScriptShapes.Default;

        private ITextAnalysis TextAnalysis { get; }

        /// <summary>
        /// Flags rebuilt from glyph data by UpdateClusterStarts.
        /// </summary>
        private SubArray<bool> ClusterStart { get; }

        public CharDataRange(CharDataRange chars, Range range) : this(chars.TextAnalysis, range) { }

        /// <summary>
        /// Range is absolute within the text, and all five windows use its begin and length.
        /// </summary>
        public CharDataRange(ITextAnalysis textAnalysis, Range range)
        {
            TextAnalysis = textAnalysis;
            Range = range;
            Chars = new SubArray<char>(Data.Chars, range.Begin, range.Length);
            ToGlyphIndex = new SubArray<short>(Data.ToGlyphIndex, range.Begin, range.Length);
            CumulativeWidths = new SubArray<float>(Data.CumulativeWidths, range.Begin, range.Length);
            Props = new SubArray<PropsT>(Data.Props, range.Begin, range.Length);
            ClusterStart = new SubArray<bool>(Data.ClusterStart, range.Begin, range.Length);
        }

        /// <summary>
        /// Shapes the slice with the given font face and style, then stores the cluster map and
        /// text properties in the shared arrays. The out values are reset first; a SharpDXException
        /// gives false with a zero glyph count instead of propagating.
        /// </summary>
        public bool GetGlyphs(
            SharpDX.DirectWrite.FontFace fontFace,
            LayoutSpanStyle style,
            out short[] glyphIndices,
            out SharpDX.DirectWrite.ShapingGlyphProperties[] glyphProps,
            out int actualGlyphCount)
        {
            glyphIndices = null;
            glyphProps = null;
            actualGlyphCount = 0;

            try
            {
                TextAnalysis.GetGlyphs(
                    Range,
                    fontFace,
                    DirectWriteUtils.IsRightToLeft(BidiLevel),
                    style,
                    out var clusterMap,
                    out var textProps,
                    out glyphIndices,
                    out glyphProps,
                    out actualGlyphCount);

                // Copies Count entries to Range.Begin. The cluster map indexes this run's glyphs,
                // so ToGlyphIndex stays relative to the run.
                SetToGlyphIndex(clusterMap, Count);
                SetTextProps(textProps, Count);
            }
            catch (SharpDX.SharpDXException)
            {
                actualGlyphCount = 0;
                return false;
            }

            return true;
        }

        private void SetTextProps(PropsT[] textProps, int count)
        {
            Array.Copy(
                textProps,
                0,
                Data.Props,
                Range.Begin,
                count);
        }

        private void SetToGlyphIndex(short[] clusterMap, int count)
        {
            Array.Copy(
                clusterMap,
                0,
                Data.ToGlyphIndex,
                Range.Begin,
                count);
        }

        /// <summary>
        /// Fills in glyph advances, offsets and justification opportunities, applies letter
        /// spacing, and then turns them into per-character running widths with tabs expanded. It
        /// reads ToGlyphIndex, so GetGlyphs must run first for this range.
        /// </summary>
        public void GetGlyphPlacements(
            GlyphDataRange glyphs,
            float previousWidth,
            bool markerRun,
            TabScanner tabScanner,
            SharpDX.DirectWrite.FontFace fontFace,
            float fontSize,
            float spacingDelta,
            bool allCaps)
        {
            TextAnalysis.GetGlyphPlacements(Range, this, glyphs, fontFace, fontSize, allCaps, out var advances, out var offsets);
            var jOpps = TextAnalysis.GetJustificationOpportunities(fontFace, fontSize, Range, glyphs.Props);
            // Clamps expansion priorities in place through the ref: values 0 to 2 are kept and
            // anything above becomes 0, so 3 becomes 0.
            for (int index = 0; index < jOpps.Length; index++)
            {
                ref SharpDX.DirectWrite.JustificationOpportunity jOpp = ref jOpps[index];
                jOpp.ExpansionPriority = jOpps[index].ExpansionPriority > 2 ? 0
                    : jOpps[index].ExpansionPriority;
            }

            glyphs.SetAdvances(advances, glyphs.Count);
            glyphs.SetOffsets(offsets, glyphs.Count);
            glyphs.SetJustificationOpportunities(jOpps, glyphs.Count);

            // Letter spacing is applied only when spacingDelta differs from 0 by more than 1e-5.
            // It touches only glyphs with a positive advance, and the result is never below 0; for
            // example advance 5 with delta -7 gives 0.
            if(!FloatingPointHelper.Equal(spacingDelta, 0, 0.00001))
            {
                for (int glyphIndex = 0; glyphIndex < glyphs.Count; glyphIndex++)
                {
                    if (0 < glyphs.Advances[glyphIndex])
                    {
                        glyphs.Advances[glyphIndex] = Math.Max(0, advances[glyphIndex] + spacingDelta);
                    }
                }
            }           

            // First pass: each character's width is its cluster's total advance, summed from its
            // glyph up to the next cluster-start glyph, split evenly over the cluster's
            // characters. For example a 3-character cluster with one glyph of advance 12 gives 4
            // each. The Max with 1 prevents division by zero.
            for (var charIndex = 0; charIndex < Count; charIndex++)
            {
                var glyphIndex = ToGlyphIndex[charIndex];
                var firstCP = glyphs.ToCharIndex[glyphIndex];
                var width = glyphs.Advances[glyphIndex];
                var nextGlyphIndex = glyphIndex + 1;
                while (nextGlyphIndex < glyphs.Count)
                {
                    if (glyphs.Props[nextGlyphIndex].IsClusterStart)
                    {
                        break;
                    }

                    width += glyphs.Advances[nextGlyphIndex++];
                }

                var clusterLength = Math.Max(
                    (nextGlyphIndex < glyphs.Count ? glyphs.ToCharIndex[nextGlyphIndex] : Chars.Length) - firstCP,
                    1);

                CumulativeWidths[charIndex] = width / clusterLength;
            }

            // Second pass turns per-character widths into running totals that start at PriorWidth,
            // so totals stay absolute across consecutive slices.
            var prevCumulativeWidth = PriorWidth;
            var sum = 0f;
            var chars = Chars;
            for (var charIndex = 0; charIndex < Count; charIndex++)
            {
                // For a tab, the scanner gets the current x position (slice sum plus
                // previousWidth, truncated). The glyph advance becomes the hanging-margin or
                // current tab width, and that width replaces the averaged width of the character.
                if (chars[charIndex] == '\t') // Tab
                {
                    var glyphIndex = CharToGlyphIndex(charIndex, glyphs);
                    tabScanner.Position = (int)(sum + previousWidth);
                    glyphs.Advances[glyphIndex] = markerRun ? tabScanner.HangingMarginTabWidth : tabScanner.CurrentTabWidth;
                    CumulativeWidths[charIndex] = glyphs.Advances[glyphIndex];
                }

                sum += CumulativeWidths[charIndex];
                // For example, widths 3 and 4 with PriorWidth 10 are stored as 13 and 17.
                CumulativeWidths[charIndex] = sum + prevCumulativeWidth;
            }
        }

        /// <summary>
        /// Width from the slice start through the given index inclusive; a negative index gives 0.
        /// With PriorWidth 10 and totals 13 and 17, WidthAt(1) is 7.
        /// </summary>
        public float WidthAt(int index)
            => 0 <= index ? CumulativeWidths[index] - PriorWidth : 0;

        /// <summary>
        /// Returns the first index whose running total exceeds availableWidth plus PriorWidth, with
        /// a 1e-5 tolerance. If no total exceeds it, the result is Length - 1. With relative widths
        /// 3 and 7 and available 5, it returns 1.
        /// </summary>
        public int IndexForX(float availableWidth)
        {
            var trimIndex = CumulativeWidths.Length - 1;
            var newCount = trimIndex;
            for (var index = 0; index < CumulativeWidths.Length; index++)
            {
                if (FloatingPointHelper.GreaterThan(CumulativeWidths[index], availableWidth + PriorWidth, 0.00001f))
                {
                    newCount = index;
                    break;
                }
            }

            return newCount;
        }

        /// <summary>
        /// A break before index is allowed at a soft break outside the block marker, at whitespace,
        /// at an ellipsis or a tab, or right after a hyphen or an em dash.
        /// </summary>
        public bool IsLegalBreak(int index) =>
            (!IsInBlockMarker(index) && TextAnalysis.IsSoftBreak(Offset + index))
            || TextAnalysis.IsWhiteSpace(Offset + index)
            || Chars[index] == '…'
            || Chars[index] == '\t'
            || index > 0 && (Chars[index - 1] == '-' || Chars[index - 1] == '—');

        public bool IsWhiteSpace(int index)
            => TextAnalysis.IsWhiteSpace(ToAbsIndex(index));

        /// <summary>
        /// A character starts a cluster when it is first or maps to a different glyph than the
        /// previous character.
        /// </summary>
        public bool IsClusterStart(int index)
            => index == 0 || ToGlyphIndex[index - 1] != ToGlyphIndex[index];

        /// <summary>
        /// The first MarkerTextLength characters of the whole text form the block marker; index is
        /// slice-relative.
        /// </summary>
        public bool IsInBlockMarker(int index)
            => Data.MarkerTextLength > (index + Offset);

        /// <summary>
        /// Returns how many characters of the slice fit on the line. It prefers the nearest legal
        /// break at or before the overflow point. When only index 0 qualifies and an empty line is
        /// not allowed, it falls back to a cluster boundary. For example, "abcdef" with room for
        /// 3.5 characters and no legal break gives 3.
        /// </summary>
        public int BreakIndex(float availableWidth, bool emptyAllowed)
        {
            if (Count == 0)
            {
                return 0;
            }

            if (FloatingPointHelper.EqualLessThan(Width, availableWidth, 0.00001))
            {
                return Count;
            }

            var upperBound = IndexForX(availableWidth);
            var lastIndex = upperBound;

            // Walks back to a legal break; index 0 itself is never tested.
            while (0 < lastIndex && !IsLegalBreak(lastIndex))
            {
                lastIndex--;
            }

            if (lastIndex == 0 && !emptyAllowed)
            {
                lastIndex = upperBound;
                while (0 < lastIndex && !IsClusterStart(lastIndex) && !IsInBlockMarker(lastIndex))
                {
                    lastIndex--;
                }

                // Moves forward past marker characters so the whole marker stays on the line.
                while (IsInBlockMarker(lastIndex))
                {
                    lastIndex++;
                }

                // Keeps at least one character beyond the start or the marker, so the result is
                // not empty.
                if (lastIndex == 0 || IsInBlockMarker(lastIndex - 1))
                {
                    lastIndex++;
                }

                // Extends to the end of the current cluster, so a cluster is never split across
                // lines.
                while (lastIndex < Count && !IsClusterStart(lastIndex))
                {
                    lastIndex++;
                }

                lastIndex = Math.Min(lastIndex, Count);
            }

            return lastIndex;
        }

        /// <summary>
        /// subRange is slice-relative and is shifted to absolute positions.
        /// </summary>
        public CharDataRange Sub(Range subRange) => new CharDataRange(TextAnalysis, subRange.Offset(Offset));

        /// <summary>
        /// Yields each split character as its own one-character slice and the runs between them in
        /// chunks. For example "ab\tc" split at tab gives [0,2), [2,3), [3,4).
        /// </summary>
        public IEnumerable<CharDataRange> Split(char[] splitChars)
        {
            var begin = 0;
            for (var index = 0; index < Count; index++)
            {
                if (splitChars.Contains(Chars[index]))
                {
                    if (index > begin)
                    {
                        foreach (var subRange in Split(new Range(begin, index)))
                        {
                            yield return Sub(subRange);
                        }
                    }

                    yield return Sub(new Range(index, index + 1));
                    begin = index + 1;
                }
            }

            if (begin < Count)
            {
                foreach (var subRange in Split(new Range(begin, Count)))
                {
                    yield return Sub(subRange);
                }
            }
        }

        /// <summary>
        /// Ranges up to 10000 long pass through unchanged. Longer ones are cut into 10000-long
        /// pieces plus a remainder; for example [0,25000) gives [0,10000), [10000,20000),
        /// [20000,25000).
        /// </summary>
        private static IEnumerable<Range> Split(Range subRange)
        {
            const int subRangeMaxCount = 10000;

            if (subRange.Length <= subRangeMaxCount)
            {
                yield return subRange;
            }
            else
            {
                var begin = subRange.Begin;
                var endIndex = begin + Math.Min(subRange.Length, subRangeMaxCount);
                while (begin < endIndex && endIndex <= subRange.End)
                {
                    yield return new Range(begin, endIndex);
                    begin = endIndex;
                    endIndex = Math.Min(subRange.End, begin + subRangeMaxCount);
                }
            }
        }

        /// <summary>
        /// Copies the lists to arrays and forwards them to the analysis.
        /// </summary>
        public void JustifyGlyphAdvances(
            float availableWidth,
            int glyphCount,
            SharpDX.DirectWrite.JustificationOpportunity[] opportunities,
            IList<float> advances,
            IList<SharpDX.DirectWrite.GlyphOffset> offsets,
            out float[] justifiedAdvances,
            out SharpDX.DirectWrite.GlyphOffset[] justifiedOffsets)
            => TextAnalysis.JustifyGlyphAdvances(
                availableWidth,
                glyphCount,
                opportunities,
                advances.ToArray(),
                offsets.ToArray(),
                out justifiedAdvances,
                out justifiedOffsets);

        public bool CaretRestrictedToClusters(int index) => TextAnalysis.CaretRestrictedToClusters(Offset + index);

        /// <summary>
        /// An index equal to Count maps one past the last glyph.
        /// </summary>
        private int CharToGlyphIndex(int charIndex, GlyphDataRange glyphs)
            => charIndex != Count ? ToGlyphIndex[charIndex] : glyphs.Count;

        private int ToAbsIndex(int index) => Offset + index;

        /// <summary>
        /// Clears every flag, then walks the glyphs cluster by cluster and sets the flag on the
        /// character of each cluster's first glyph.
        /// </summary>
        public void UpdateClusterStarts(GlyphDataRange glyphs)
        {
            var chars = CharsAsArray;
            for (var charInex = 0; charInex < chars.Length; charInex++)
            {
                ClusterStart[charInex] = false;
            }

            var glyphCount = glyphs.Count;
            for (var glyphIndex = 0; glyphIndex < glyphCount;)
            {
                var charIndex = glyphs.ToCharIndex[glyphIndex];
                ClusterStart[charIndex] = true;
                for (++glyphIndex; glyphIndex < glyphCount; glyphIndex++)
                {
                    if (!char.IsLowSurrogate(chars[charIndex]) && glyphs.Props[glyphIndex].IsClusterStart)
                    {
                        break;
                    }
                }
            }
        }
    }
}
