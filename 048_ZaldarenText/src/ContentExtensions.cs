/*
 * Extension methods for finding positions within content. Block boundaries are found by newline
 * characters, and block and span styles by walking Blocks and their Spans while subtracting
 * lengths. Expand widens ranges to whole blocks or list runs. WithRanges pairs spans or blocks
 * with cumulative character ranges, and EffectiveSpanStylesWithRanges uses these to produce
 * content-wide ranges with stacked styles.
 */
using System.Linq;
using System.Collections.Generic;
using Zaldaren.Text.Xml;

namespace Zaldaren.Text
{
    public static class ContentExtensions
    {
        /// <summary>
        /// index == Length is tested first, so CharAt is never called one past the end.
        /// </summary>
        public static bool IsBlockEnd(this IContentPart content, int index)
        {
            return index == content.Length || content.CharAt(index) == '\n';
        }

        /// <summary>
        /// In "ab\ncd", index 3 is a block start because index 2 is '\n'.
        /// </summary>
        public static bool IsBlockStart(this IContentPart content, int index)
        {
            return index == 0 || content.IsBlockEnd(index - 1);
        }

        /// <summary>
        /// Inserted text takes its style from the preceding text at or past the end, from the
        /// following text at 0 or at a block start, and otherwise from the preceding text. In
        /// "ab\ncd", index 3 gives FromFollowing and index 4 gives FromPrevious.
        /// </summary>
        public static InsertionStyleInheritance NaturalInsertionStyleInhertance(this IContentPart content, int index)
        {
            if (content.Length <= index)
                return InsertionStyleInheritance.FromPrevious;
            else if (index <= 0)
                return InsertionStyleInheritance.FromFollowing;
            else if (content.IsBlockStart(index))
                return InsertionStyleInheritance.FromFollowing;
            else
                return InsertionStyleInheritance.FromPrevious;
        }

        /// <summary>
        /// Moves the start left while startCondition holds and the end right while endCondition
        /// holds. Both conditions default to false, so an unlisted expansion only clamps the end.
        /// </summary>
        public static Range Expand(this IContent content, Range range, RangeExpansion expansion)
        {
            var startCondition = (int i) => { return false; };
            var endCondition = (int i) => { return false; };

            switch (expansion)
            {
                case RangeExpansion.Block:
                    // Both bounds move until they reach a block start. In "ab\ncd", range (1,1)
                    // becomes (0,3): the start stops at 0 and the end stops just after the
                    // newline.
                    startCondition = (i) => { return !content.IsBlockStart(i); };
                    endCondition = (i) => { return !content.IsBlockStart(i); };
                    break;
                case RangeExpansion.EndOfList:
                    // The list conditions compare a fixed reference position with each candidate
                    // index. The reference is End-1, the last covered character, unless the range
                    // is empty.
                    endCondition = (i) =>
                    {
                        return content.ListTypesMatchAt(range.End == range.Begin ? range.End : range.End - 1, i);
                    };
                    break;
                case RangeExpansion.StartAndEndOfList:
                    startCondition = (i) =>
                    {
                        // Checks the character before the candidate, so the start keeps moving
                        // left while the preceding character is in a matching list.
                        return content.ListTypesMatchAt(range.Begin, i - 1);
                    };
                    endCondition = (i) =>
                    {
                        return content.ListTypesMatchAt(range.End == range.Begin ? range.End : range.End - 1, i);
                    };
                    break;
            }


            var start = range.Begin;
            while (0 < start && startCondition(start))
                --start;

            // The end is at least start+1, so an empty range covers one character, and it never
            // passes the content length. With no expansion, range (2,2) in content of length 5
            // gives (2,3).
            var end = System.Math.Min(System.Math.Max(range.End, start + 1), content.Length);
            while (end < content.Length && endCondition(end))
                ++end;

            return new Range(start, end);
        }

        /// <summary>
        /// Expands the specified Range to cover the entire containing block.
        /// </summary>
        /// <param name="content">The content object from which the Range comes.</param>
        /// <param name="range">The original Range.</param>
        /// <returns>The expanded Range.</returns>
        public static Range ExpandToBlock(this IContent content, Range range)
        {
            return content.Expand(range, RangeExpansion.Block);
        }

        /// <summary>
        /// Two positions match when neither has a list style. They also match when both have a list
        /// style whose type, format, indent level and start number agree and whose type is not
        /// None. Nulls are read as None, Period, 0 and 0.
        /// </summary>
        private static bool ListTypesMatchAt(this IContent content, int first, int second)
        {
            var firstListInfo = content.BlockStyleAt(first);
            var secondListInfo = content.BlockStyleAt(second);
            var firstListStyle = firstListInfo.ListStyle;
            var secondListStyle = secondListInfo.ListStyle;
            if (firstListStyle == null && secondListStyle == null)
            {
                return true;
            }
            else if (firstListStyle == null || secondListStyle == null)
            {
                return false;
            }
            else if (
                (firstListStyle.ListType ?? Zaldaren.Model.Text.ListType.None) == (secondListStyle.ListType ?? Zaldaren.Model.Text.ListType.None) &&
                (firstListStyle.ListTypeFormat ?? Zaldaren.Model.Text.ListTypeFormat.Period) == (secondListStyle.ListTypeFormat ?? Zaldaren.Model.Text.ListTypeFormat.Period) &&
                (firstListInfo.IndentLevel ?? 0) == (secondListInfo.IndentLevel ?? 0) &&
                (firstListStyle.Start ?? 0) == (secondListStyle.Start ?? 0) &&
                (firstListStyle.ListType ?? Zaldaren.Model.Text.ListType.None) != Zaldaren.Model.Text.ListType.None)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The index falls in the block where it goes negative; an empty block also matches when
        /// the index lands exactly on it. With blocks of length 3 and 2, index 3 gives 0 after the
        /// first block, then -2 in the second, so the second block's style is returned. Past the
        /// end, BlockStyles.None is returned.
        /// </summary>
        public static IBlockStyle BlockStyleAt(this IContent content, int charIndex)
        {
            foreach (var block in content.Blocks)
            {
                charIndex -= block.Length;

                if (charIndex < 0 || (charIndex == 0 && block.Length == 0))
                {
                    return block.Style;
                }
            }

            // Return default block style.
            return BlockStyles.None;
        }

        /// <summary>
        /// When no span contains the index, for example at the very end, the style is stacked from
        /// the last block's end-of-block span style and its last span's style. Each falls back to
        /// SpanStyles.None.
        /// </summary>
        public static ISpanStyle SpanStyleAt(this IContent content, int charIndex)
        {
            int spanStartIndex;
            var span = SpanAt(content, charIndex, out spanStartIndex);

            if (span != null) return span.Style;


            var lastBlock = content.Blocks.LastOrDefault();

            ISpanStyle blockSpanStyle = lastBlock?.EndBlockSpanStyle ?? SpanStyles.None;
            ISpanStyle lastSpanStyle = lastBlock?.Spans.LastOrDefault()?.Style ?? SpanStyles.None;

            return SpanStyles.Stacked(new ISpanStyle[] { blockSpanStyle, lastSpanStyle });
        }

        /// <summary>
        /// First skips whole blocks the index passes, then restores the index into the containing
        /// block and walks its spans the same way. startIndex is the sum of the lengths skipped,
        /// which is the span's start offset. If no span contains the index, null is returned.
        /// </summary>
        public static ISpan SpanAt(this IContent content, int charIndex, out int startIndex)
        {
            var partStartIndex = 0;
            foreach (var block in content.Blocks)
            {
                charIndex -= block.Length;

                if (0 <= charIndex)
                {
                    partStartIndex += block.Length;
                    continue;
                }

                charIndex += block.Length;
                foreach (var span in block.Spans)
                {
                    charIndex -= span.Length;
                    if (0 <= charIndex)
                    {
                        partStartIndex += span.Length;
                        continue;
                    }

                    startIndex = partStartIndex;
                    return span;
                }
            }

            startIndex = partStartIndex;
            return null;
        }

        /// <summary>
        /// Ranges are consecutive and half-open: spans of lengths 2 and 3 get (0,2) and (2,5).
        /// </summary>
        public static IEnumerable<KeyValuePair<Range, ISpan>> WithRanges(this IEnumerable<ISpan> spans)
        {
            var length = 0;
            foreach (var span in spans)
            {
                var partLength = span.Length;
                yield return new KeyValuePair<Range, ISpan>(new Range(length, length + partLength), span);
                length += partLength;
            }
        }

        /// <summary>
        /// Each block is yielded one step late, after the next one is read, so the layout gap is
        /// added only when another block follows. With forLayout, block lengths 2 and 3 give (0,2)
        /// and (3,6); without it they give (0,2) and (2,5).
        /// </summary>
        public static IEnumerable<KeyValuePair<Range, IBlock>> WithRanges(this IEnumerable<IBlock> blocks, bool forLayout = false)
        {
            var first = true;
            var prevBlock = default(IBlock);
            var length = 0;
            foreach (var block in blocks)
            {
                if (first)
                    first = false;
                else
                {
                    var partLength = prevBlock.Length;
                    yield return new KeyValuePair<Range, IBlock>(new Range(length, length + partLength), prevBlock);
                    length += (partLength + (forLayout ? 1 : 0));
                }
                prevBlock = block;
            }

            if (!first)
            {
                var partLength = prevBlock.Length;
                yield return new KeyValuePair<Range, IBlock>(new Range(length, length + partLength), prevBlock);
            }
        }

        /// <summary>
        /// Stacks each span's own style over its block's base span style; the ranges are local to
        /// the block.
        /// </summary>
        private static IEnumerable<KeyValuePair<Range, ISpanStyle>> EffectiveSpanStylesWithRanges(this IBlock block)
        {
            return block.Spans.WithRanges().Select(p => new KeyValuePair<Range, ISpanStyle>(p.Key,
                SpanStyles.Stacked(new ISpanStyle[] { p.Value.Style, block.Style.BaseSpanStyle })
            ));
        }

        /// <summary>
        /// Offsets each block-local range by the block's start and stacks the given base style
        /// last. Blocks are placed without the layout gap, so the ranges follow summed block
        /// lengths.
        /// </summary>
        public static IList<KeyValuePair<Range, ISpanStyle>> EffectiveSpanStylesWithRanges(this IContent content, ISpanStyle baseSpanStyle)
        {
            return content.Blocks.WithRanges().
                SelectMany(blockPair => blockPair.Value.EffectiveSpanStylesWithRanges().Select(p =>
                    {
                        var globalRange = p.Key;
                        return new KeyValuePair<Range, ISpanStyle>(
                            globalRange.Offset(blockPair.Key.Begin),
                            SpanStyles.Stacked(new ISpanStyle[] { p.Value, baseSpanStyle })
                            );
                    })).
                ToList();
        }
    }
}
