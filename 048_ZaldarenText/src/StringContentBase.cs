/*
 * Keeps styling for a text content as two range maps, one of span styles and one of block styles,
 * keyed by character positions. It also keeps a separate block style and span style for the empty
 * trailing block that exists when IsBlockStart holds at Length, since no range in the maps can
 * address it. The get and set methods read and write the maps and keep those two ending fields in
 * step. Derived classes call ExpandStyles and ContractStyles as text is inserted or removed,
 * CopyStyles to adopt another content's styling, and the Flatten and ApplyStyleDelta methods to
 * turn layered styles into explicit values. Blocks and Sub turn the maps back into block objects
 * and styled sub-contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Zaldaren.Enums;
using Zaldaren.Text.TextStyles;

namespace Zaldaren.Text {
    [Serializable]
    public abstract class StringContentBase : ContentBase {
        /// <summary>
        /// Style of the empty block that follows a block start at Length. Blocks, GetBlockStyles
        /// and Sub read it, and sets that reach the end update it.
        /// </summary>
        private IBlockStyle endingBlockStyle = BlockStyles.EmptyStyle;
        /// <summary>
        /// Span style of that same trailing empty block, which text inserted there later can take
        /// on (see ExpandStyles).
        /// </summary>
        private ISpanStyle endingBlockSpanStyle = SpanStyles.None;

        private readonly RangeMap<ISpanStyle> spanStyleMap;
        private readonly RangeMap<IBlockStyle> blockStyleMap;
        /// <summary>
        /// Kept so the maps rebuilt by the Flatten and delta methods use the same simplify setting
        /// as the originals.
        /// </summary>
        private readonly bool simplify;

        protected StringContentBase(bool simplify = true) {
            spanStyleMap = new RangeMap<ISpanStyle>(simplify);
            blockStyleMap = new RangeMap<IBlockStyle>(simplify);
            this.simplify = simplify;
        }

        public ISpanStyle GetSpanStyleAt(int index) {
            return spanStyleMap.GetAt(index);
        }

        /// <summary>
        /// Returns the map entries within range. When the range reaches Length and a block starts
        /// there, a zero-width entry at Length carrying the ending span style is added, because the
        /// map cannot hold it. Union drops an entry equal to one already present.
        /// </summary>
        public IEnumerable<KeyValuePair<Range, ISpanStyle>> GetSpanStyles(Range range) {
            var styles = spanStyleMap.Sub(range);

            if (range.End == Length && this.IsBlockStart(range.End)) {
                styles = styles.Union(new[] { new KeyValuePair<Range, ISpanStyle>(new Range(Length, Length), endingBlockSpanStyle) });
            }

            return styles;
        }

        /// <summary>
        /// Sets style for endpoint - create blank line and call this for it.
        /// </summary>
        public void SetSpanStyle(Range range, ISpanStyle style) {
            InternalSetSpanStyle(range, style);
        }

        /// <summary>
        /// Every span set passes through here, so a range that ends at Length where a block starts
        /// also updates the ending span style. A zero-width range at Length is how callers style
        /// the trailing empty block.
        /// </summary>
        private void InternalSetSpanStyle(Range range, ISpanStyle style) {
            spanStyleMap.Set(range, style);

            if (range.End == Length && this.IsBlockStart(range.End)) {
                endingBlockSpanStyle = style;
            }
        }

        /// <summary>
        /// Replaces all span styles in range. It clears the range first and resets the ending span
        /// style when the range reaches the end. It then re-applies each pair, so a pair ending at
        /// Length sets the ending style again.
        /// </summary>
        public void SetSpanStyles(Range range, IEnumerable<KeyValuePair<Range, ISpanStyle>> values) {
            spanStyleMap.Clear(range);

            if (range.End == Length) {
                endingBlockSpanStyle = SpanStyles.None;
            }
            foreach (var pair in values) {
                InternalSetSpanStyle(pair.Key, pair.Value);
            }
        }

        public IBlockStyle GetBlockStyleAt(int index) {
            return blockStyleMap.GetAt(index);
        }

        /// <summary>
        /// The ending block style is appended only for an empty range sitting at Length, where no
        /// map entry could answer. A non-empty range at the end gets just the map entries.
        /// </summary>
        public IEnumerable<KeyValuePair<Range, IBlockStyle>> GetBlockStyles(Range range) {
            var styles = blockStyleMap.Sub(range);

            if (range.End == Length && this.IsBlockStart(range.End) && range.Begin == Length) {
                return styles.Concat(Enumerable.Repeat(new KeyValuePair<Range, IBlockStyle>(new Range(range.End, range.End), endingBlockStyle), 1));
            }

            return styles;
        }

        /// <summary>
        /// Sets style for endpoint - create blank line and call this for it
        /// </summary>
        public void SetBlockStyle(Range range, IBlockStyle style, bool rangeBeginsAtBeginning = false) {
            InternalSetBlockStyle(range, style, rangeBeginsAtBeginning);
        }

        /// <summary>
        /// A set that ends at Length also becomes the ending block style in three cases. The first
        /// is when no block starts at Length, so the last block runs to the end and its style is
        /// the ending style. The second is when the range is empty at Length. The third is when the
        /// caller flags that the range covers everything from position 0.
        /// </summary>
        private void InternalSetBlockStyle(Range range, IBlockStyle style, bool rangeBeginsAtBeginning) {
            blockStyleMap.Set(range, style);

            if (range.End == Length && (!this.IsBlockStart(range.End) || range.Begin == Length || rangeBeginsAtBeginning)) {
                endingBlockStyle = style;
            }
        }

        /// <summary>
        /// The ending style is reset under the same end conditions InternalSetBlockStyle uses, and
        /// the range is cleared before each pair is re-applied. range.Begin == 0 is passed on, so a
        /// full replacement from the start lets a pair ending at Length set the ending style.
        /// </summary>
        public void SetBlockStyles(Range range, IEnumerable<KeyValuePair<Range, IBlockStyle>> values) {
            if (range.End == Length && (!this.IsBlockStart(range.End) || range.Begin == Length)) {
                endingBlockStyle = BlockStyles.EmptyStyle;
            }
            blockStyleMap.Clear(range);

            foreach (var pair in values) {
                InternalSetBlockStyle(pair.Key, pair.Value, range.Begin == 0);
            }
        }

        /// <summary>
        /// Grows both maps by length at the insertion point once length characters have been
        /// inserted. For span styles, the map's own Expand applies the point's inheritance. With no
        /// inheritance, the new range is forced to SpanStyles.None. Inserting at the old end into a
        /// trailing empty block with a non-None ending span style gives the new text that style.
        /// </summary>
        protected void ExpandStyles(InsertionPoint point, int length) {
            var inheritanceIndex = point.EditIndex + (point.StyleInhertance == InsertionStyleInheritance.FromFollowing ? 1 : 0);
            // With None inheritance, inserting 3 characters at index 4 gives the range 4 to 7.
            var inhertanceRange = new Range(inheritanceIndex, inheritanceIndex + length);

            // The span map's domain end before expanding, which is the previous content length, or
            // 0 when the map is empty.
            var prevContentLength = spanStyleMap.Domain != Range.None ? spanStyleMap.Domain.End : 0;
            spanStyleMap.Expand(point, length);
            if (point.StyleInhertance == InsertionStyleInheritance.None) {
                spanStyleMap.Set(inhertanceRange, SpanStyles.None);
            } else if (point.EditIndex == prevContentLength && this.IsBlockStart(prevContentLength) && endingBlockSpanStyle != null && !endingBlockSpanStyle.Equals(SpanStyles.None)) {
                spanStyleMap.Set(inhertanceRange, endingBlockSpanStyle);
            }

            // Inserting at a block start at the old end, or into an empty block map, fills the
            // trailing empty block. Everything from the edit index to the new Length then takes
            // the ending block style.
            var prevBlockContentLength = blockStyleMap.Domain.End;
            if (this.IsBlockStart(point.EditIndex) && (point.EditIndex == prevBlockContentLength || blockStyleMap.Domain == Range.None)) {
                blockStyleMap.Set(new Range(point.EditIndex, Length), endingBlockStyle);
            } else {
                // Otherwise the new characters join an existing block. At the old end they extend
                // the previous block. With an empty previous content they inherit nothing.
                // Elsewhere they take the following entry's style.
                var blockStyleInheritance = InsertionStyleInheritance.FromFollowing;
                if (point.EditIndex == prevBlockContentLength) {
                    blockStyleInheritance = InsertionStyleInheritance.FromPrevious;
                } else if (prevBlockContentLength == 0) {
                    blockStyleInheritance = InsertionStyleInheritance.None;
                }
                blockStyleMap.Expand(new InsertionPoint(point.EditIndex, blockStyleInheritance), length);
            }
        }

        /// <summary>
        /// Removes range from both maps. When the removed range reaches Length and a block starts
        /// there, the span style at range.Begin becomes the ending span style. It is read before
        /// contracting because contracting drops that entry.
        /// </summary>
        protected void ContractStyles(Range range) {
            if (range.Contains(Length) && this.IsBlockStart(Length)) {
                endingBlockSpanStyle = spanStyleMap.GetAt(range.Begin);
            }

            spanStyleMap.Contract(range);
            blockStyleMap.Contract(range);

            // Styles of blocks with start index in range are gone. Insert new ones
            var prevBlockStyle = BlockStyles.None;
            var newBlockStyles = new Dictionary<Range, IBlockStyle>();
            // The map is snapshotted with ToList, and replacements are gathered in a dictionary
            // and applied after the loop, so the map is not changed while it is enumerated. An
            // entry whose begin is no longer a block start takes the style of the entry before it,
            // or BlockStyles.None for the first entry. prevBlockStyle holds the value read from
            // the snapshot, not a replacement.
            foreach (var pair in blockStyleMap.ToList()) {
                if (!this.IsBlockStart(pair.Key.Begin)) {
                    newBlockStyles[pair.Key] = prevBlockStyle;
                }
                prevBlockStyle = pair.Value;
            }
            blockStyleMap.Set(newBlockStyles);
        }

        public override void AppendTextTo(System.Text.StringBuilder stringBuilder) {
            stringBuilder.Append(Text);
        }

        /// <summary>
        /// Walks the text block by block while advancing one enumerator over the block style map in
        /// step. Entries ending at or before the current index are skipped, and a block with no
        /// covering entry gets EmptyStyle. Each block runs from index to the next position where
        /// IsBlockStart holds, or to Length. It is at least one character long because end is
        /// incremented before the test.
        /// </summary>
        public override IEnumerable<IBlock> Blocks {
            get {
                var blockStyle = blockStyleMap.GetEnumerator();
                var haveStyle = blockStyle.MoveNext();

                int index = 0;
                for (; index < Length;) {
                    while (haveStyle && blockStyle.Current.Key.End <= index) {
                        haveStyle = blockStyle.MoveNext();
                    }
                    IBlockStyle style = haveStyle && blockStyle.Current.Key.Contains(index)
                        ? blockStyle.Current.Value
                        : BlockStyles.EmptyStyle;

                    var end = index;
                    do {
                        ++end;
                    } while (end < this.Length && !this.IsBlockStart(end));

                    yield return new StringBlock(this, new Range(index, end), style, SpanStyles.None);
                    index = end;
                }

                // When a block starts exactly at Length, a final empty block is yielded with the
                // two ending styles, which the maps cannot hold.
                if (index == Length && this.IsBlockStart(index)) {
                    yield return new EmptyBlock(endingBlockStyle, endingBlockSpanStyle);
                }
            }
        }

        /// <summary>
        /// A range covering the whole content returns this instance itself, not a copy, so changes
        /// to the result affect this content. Otherwise a new StringContent gets the substring plus
        /// block and span styles shifted by -range.Begin, so that range.Begin becomes 0. For range
        /// 3 to 8, an entry starting at 5 starts at 2.
        /// </summary>
        public override IContent Sub(Range range) {
            if (range.Begin == 0 && range.Length == Length) {
                return this;
            }

            var sub = new StringContent(Substring(range));
            // An empty range has no block entries, so the block style at its position is used
            // instead, or the ending style when it sits at Length.
            if (range.Length == 0) {
                sub.SetBlockStyle(new Range(0, range.Length), range.End == Length ? endingBlockStyle : blockStyleMap.GetAt(range.End));
            } else {
                sub.SetBlockStyles(new Range(0, range.Length), blockStyleMap.Sub(range).Select(p => new KeyValuePair<Range, IBlockStyle>(p.Key.Offset(-range.Begin), p.Value)));
            }

            sub.SetSpanStyles(new Range(0, range.Length), spanStyleMap.Sub(range).Select(p => new KeyValuePair<Range, ISpanStyle>(p.Key.Offset(-range.Begin), p.Value)));

            // A sub that reaches the end also keeps the trailing empty block's span style, written
            // at the sub's own Length.
            if (range.End == Length) {
                sub.SetSpanStyle(new Range(range.Length, range.Length), endingBlockSpanStyle);
            }
            return sub;
        }

        public virtual string Substring(Range range) {
            return Text.Substring(range);
        }

        /// <summary>
        /// Rebuilds both maps and the ending styles from another content's blocks. Span ranges come
        /// relative to their block and are shifted by the block's begin. The ending styles end up
        /// as those of the last block enumerated, which is the trailing empty block when that
        /// content has one.
        /// </summary>
        protected void CopyStyles(IContent that) {
            endingBlockStyle = BlockStyles.EmptyStyle;
            endingBlockSpanStyle = SpanStyles.None;
            spanStyleMap.Clear();
            blockStyleMap.Clear();
            foreach (var blockPair in that.Blocks.WithRanges()) {
                blockStyleMap.Set(blockPair.Key, blockPair.Value.Style);

                foreach (var spanPair in blockPair.Value.Spans.WithRanges()) {
                    spanStyleMap.Set(spanPair.Key.Offset(blockPair.Key.Begin), spanPair.Value.Style);
                }

                endingBlockStyle = blockPair.Value.Style;
                endingBlockSpanStyle = blockPair.Value.EndBlockSpanStyle;
            }
        }

        /// <summary>
        /// Replaces each span style by a copy whose foreground, background and link colors are
        /// resolved through colorFactory into fixed TextColor values, and does the same for a
        /// block's list style color. Unset colors stay unset. Results are built in separate maps
        /// and then copied back, because the original maps are being enumerated.
        /// </summary>
        protected void FlattenColors(IColorFactory colorFactory) {
            var newSpanStyleMap = new RangeMap<ISpanStyle>(simplify); 
            foreach (var pair in spanStyleMap) {
                var spanStyle = pair.Value;
                var style = new SpanStyle(spanStyle);

                if (spanStyle.ForegroundColor != null) {
                    style.ForegroundColor = new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(spanStyle.ForegroundColor.Value));
                }
                if (spanStyle.BackgroundColor != null) {
                    style.BackgroundColor = new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(spanStyle.BackgroundColor.Value));
                }
                if (spanStyle.LinkColor != null) {
                    style.LinkColor = new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(spanStyle.LinkColor.Value));
                }
                newSpanStyleMap.Set(pair.Key, style);
            }
            spanStyleMap.Clear();
            foreach (var pair in newSpanStyleMap) {
                spanStyleMap.Set(pair.Key, pair.Value);
            }

            var newBlockStyleMap = new RangeMap<IBlockStyle>(simplify);
            foreach (var pair in blockStyleMap) {
                var blockStyle = pair.Value;
                newBlockStyleMap.Set(pair.Key, new BlockStyle(blockStyle, null) {
                    ListStyle = blockStyle.ListStyle == null ? null : new ListStyle(blockStyle.ListStyle) { Color = blockStyle.ListStyle.Color == null ? null : new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(blockStyle.ListStyle.Color.Value)) }
                });
            }
            blockStyleMap.Clear();
            foreach (var pair in newBlockStyleMap) {
                blockStyleMap.Set(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// A span has its family replaced only when both family and size are set, using the name of
        /// the Regular font the cache returns for them. All other spans are copied unchanged.
        /// </summary>
        protected void FlattenFonts(IFontCache fontCache) {
            var newSpanStyleMap = new RangeMap<ISpanStyle>(simplify); 
            foreach (var pair in spanStyleMap) {
                var spanStyle = pair.Value;
                var style = new SpanStyle(spanStyle);

                if (spanStyle.FontFamily != null) {
                    if (spanStyle.FontSize != null) {
                        style.FontFamily = fontCache.GetFont(spanStyle.FontFamily, spanStyle.FontSize.Value, System.Drawing.FontStyle.Regular).Name;
                    }
                }
                newSpanStyleMap.Set(pair.Key, style);
            }
            spanStyleMap.Clear();
            foreach (var pair in newSpanStyleMap) {
                spanStyleMap.Set(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// For each block whose text style the factory resolves, the resolved style is stacked over
        /// themeStyle, and the block's own style is stacked over that result. Only explicit
        /// properties are stored. A null factory or an unresolved style leaves the block as it is.
        /// Span pieces inside the block are then stacked over the block's base span style, so they
        /// carry the inherited span values explicitly.
        /// </summary>
        protected void FlattenTextStyles(Zaldaren.Model.Text.TextStyles.ITextStyleFactory textStyleFactory, IBlockStyle themeStyle) {
            var newBlockStyleMap = new RangeMap<IBlockStyle>(simplify); 
            var newSpanStyleMap = new RangeMap<ISpanStyle>(simplify);

            foreach (var blockPair in blockStyleMap) {
                var blockStyle = blockPair.Value;

                var sourceTextStyle = textStyleFactory?.GetTextStyle(blockStyle.TextStyle)?.BlockStyle.ToIBlockStyle(blockStyle.TextStyle.UniqueKey);
                if (sourceTextStyle != null) {
                    var cth = StackStyle(sourceTextStyle, sourceTextStyle.BaseSpanStyle, themeStyle, themeStyle.BaseSpanStyle);
                    blockStyle = StackStyle(blockStyle, blockStyle.BaseSpanStyle, cth, cth.BaseSpanStyle);
                }

                newBlockStyleMap.Set(blockPair.Key, blockStyle.ExplicitProperties);

                // Span ranges are first split at block ends, so each piece lies within one block
                // and the Contains filter assigns it to its block. The split is recomputed for
                // every block from the unchanged original maps.
                var spanStyles = GetStyleStackingSpanStyleMap(spanStyleMap, blockStyleMap).Where(spanPair => blockPair.Key.Contains(spanPair.Key));
                foreach (var spanPair in spanStyles) {
                    var spanStyle = SpanStyles.Stacked(spanPair.Value, blockStyle.BaseSpanStyle);
                    newSpanStyleMap.Set(spanPair.Key, spanStyle);
                }
            }

            blockStyleMap.Clear();
            foreach (var pair in newBlockStyleMap) {
                blockStyleMap.Set(pair.Key, pair.Value);
            }

            spanStyleMap.Clear();
            foreach (var pair in newSpanStyleMap) {
                spanStyleMap.Set(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Moves blocks from a source base format to a destination one. The source text style with
        /// the same UniqueKey is stacked on the source base format, and the block is stacked on the
        /// destination base format, both with colors resolved. The difference between these stacks,
        /// scaled by sourceScaleFactor, becomes the new base under the block's explicit properties.
        /// Blocks without a matching source style keep their style. Spans are stacked over the
        /// block base span, and their colors are resolved with the source format's color factory.
        /// </summary>
        protected void ApplyStyleDelta(IEnumerable<Zaldaren.Model.Text.TextStyles.ITextStyle> sourceTextStyles, Zaldaren.Model.Text.ITextBaseFormat sourceTextBaseFormat, Zaldaren.Model.Text.ITextBaseFormat destinationTextBaseFormat, float sourceScaleFactor) {
            var newBlockStyleMap = new RangeMap<IBlockStyle>(simplify);
            var newSpanStyleMap = new RangeMap<ISpanStyle>(simplify);

            foreach (var pair in blockStyleMap) {
                var blockStyle = pair.Value;

                var sourceTextStyle = sourceTextStyles.FirstOrDefault(style => style.UniqueKey == blockStyle.TextStyle.UniqueKey);
                if (sourceTextStyle != null) {
                    var sourceStack = StackOnBase(sourceTextStyle.BlockStyle.ToIBlockStyle(sourceTextStyle.UniqueKey), sourceTextBaseFormat.ToIBlockStyle(), sourceTextBaseFormat.ToIColorFactory());
                    var destinationStack = StackOnBase(blockStyle, destinationTextBaseFormat.ToIBlockStyle(), destinationTextBaseFormat.ToIColorFactory());
                    var delta = BlockStyles.DeltaStacked(sourceStack, destinationStack, sourceScaleFactor);
                    blockStyle = StackOnBase(blockStyle.ExplicitProperties, delta);
                }

                newBlockStyleMap.Set(pair.Key, blockStyle.ExplicitProperties);

                var spanStyles = GetStyleStackingSpanStyleMap(spanStyleMap, blockStyleMap).Where(spanPair => pair.Key.Contains(spanPair.Key));
                foreach (var spanPair in spanStyles) {
                    var spanStyle = FlattenSpanColors(SpanStyles.Stacked(spanPair.Value, blockStyle.BaseSpanStyle), sourceTextBaseFormat.ToIColorFactory());
                    newSpanStyleMap.Set(spanPair.Key, spanStyle);
                }
            }

            blockStyleMap.Clear();
            foreach (var pair in newBlockStyleMap) {
                blockStyleMap.Set(pair.Key, pair.Value);
            }

            spanStyleMap.Clear();
            foreach (var pair in newSpanStyleMap) {
                spanStyleMap.Set(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Cuts every span range at the block ends it crosses, going through blocks in enumeration
        /// order. For example, span 2 to 10 over blocks 0 to 5 and 5 to 12 works like this: the
        /// first block gives 2 to 5 and moves start to 5, and the second gives 5 to 10. Each piece
        /// keeps the span's style.
        /// </summary>
        internal static IEnumerable<KeyValuePair<Range, ISpanStyle>> GetStyleStackingSpanStyleMap(IEnumerable<KeyValuePair<Range, ISpanStyle>> spanStyleMap, IEnumerable<KeyValuePair<Range, IBlockStyle>> blockStyleMap) {
            var styleStackingSpanStyleMap = new List<KeyValuePair<Range, ISpanStyle>>();

            foreach (var spanPair in spanStyleMap) {
                var start = spanPair.Key.Begin;
                foreach (var blockPair in blockStyleMap) {
                    if (start < blockPair.Key.End && spanPair.Key.End > blockPair.Key.End) {
                        styleStackingSpanStyleMap.Add(new KeyValuePair<Range, ISpanStyle>(new Range(start, blockPair.Key.End), spanPair.Value));
                        start = blockPair.Key.End;
                    } else if (start < spanPair.Key.End && start< blockPair.Key.End) {
                        styleStackingSpanStyleMap.Add(new KeyValuePair<Range, ISpanStyle>(new Range(start, spanPair.Key.End), spanPair.Value));
                        start = spanPair.Key.End;
                    }
                }
            }

            return styleStackingSpanStyleMap;
        }

        /// <summary>
        /// Stacks the block layer and the span layer separately, then joins them in one
        /// AppliedBlockStyle whose BaseSpanStyle holds the stacked span style.
        /// </summary>
        private IBlockStyle StackStyle(IBlockStyle blockStyle, ISpanStyle spanStyle, IBlockStyle baseBlockStyle, ISpanStyle baseSpanStyle) {
            var newBaseSpanStyle = SpanStyles.Stacked(spanStyle, baseSpanStyle);
            var newBaseBlockStyle = BlockStyles.Stacked(blockStyle, baseBlockStyle);
            return new AppliedBlockStyle(newBaseBlockStyle) { BaseSpanStyle = newBaseSpanStyle};
        }

        public override string ToString() {
            return $"\"{Text}\", SpanStyleMap: {spanStyleMap}, BlockStyleMap: {blockStyleMap}";
        }

        [Conditional("DEBUG")]
        public void AssertValidStyles() {
            var length = Length;
            var contentRange = new Range(0, length);
            foreach (var pair in blockStyleMap) {
            }
        }


        /// <summary>
        /// When a color factory is given, both base span styles have their colors resolved before
        /// stacking, so the result holds fixed colors.
        /// </summary>
        private IBlockStyle StackOnBase(IBlockStyle blockStyle, IBlockStyle baseBlockStyle, IColorFactory colorFactory = null) {
            var span = colorFactory != null ? StringContentBase.FlattenSpanColors(blockStyle.BaseSpanStyle, colorFactory) : blockStyle.BaseSpanStyle;
            var baseSpan = colorFactory != null ? StringContentBase.FlattenSpanColors(baseBlockStyle.BaseSpanStyle, colorFactory) : baseBlockStyle.BaseSpanStyle;
            return StackStyle(blockStyle, span, baseBlockStyle, baseSpan);
        }

        /// <summary>
        /// Copies spanStyle with its foreground, link, background and underline colors resolved
        /// through colorFactory. Colors without a value are carried over as they are.
        /// </summary>
        internal static ISpanStyle FlattenSpanColors(ISpanStyle spanStyle, IColorFactory colorFactory) {
            return new SpanStyle(spanStyle) {
                ForegroundColor = spanStyle.ForegroundColor.HasValue ? new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(spanStyle.ForegroundColor.Value)) : spanStyle.ForegroundColor,
                LinkColor = spanStyle.LinkColor.HasValue ? new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(spanStyle.LinkColor.Value)) : spanStyle.LinkColor,
                BackgroundColor = spanStyle.BackgroundColor.HasValue ? new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(spanStyle.BackgroundColor.Value)) : spanStyle.BackgroundColor,
                UnderlineColor = spanStyle.UnderlineColor.HasValue ? new Zaldaren.Model.Text.TextColor(colorFactory.GetColor(spanStyle.UnderlineColor.Value)) : spanStyle.UnderlineColor,
            };
        }
    }

    public static class StringExtensions {
        /// <summary>
        /// Takes range.Length characters starting at range.Begin.
        /// </summary>
        public static string Substring(this string s, Range range) {
            return s.Substring(range.Begin, range.Length);
        }

        /// <summary>
        /// Strings already within maxLength are returned unchanged. Longer ones are cut to
        /// maxLength, with the last kept character replaced by an ellipsis when asked: "abcdef"
        /// with 4 gives "abc…".
        /// </summary>
        public static string Fit(this string s, int maxLength, bool useEllipsis = false) {
            if(s==null) throw new ArgumentNullException(nameof(s));
            if (s.Length <= maxLength) {
                return s;
            }
            if (useEllipsis) {
                return s.Substring(0, maxLength - 1) + "…";
            }
            return s.Substring(0, maxLength);
        }

        /// <summary>
        /// Case changes use the en-US rules on every machine; AsIs returns the text unchanged.
        /// </summary>
        public static string ChangeCase(this string text, TextCase textCase) {
            var textInfo = CultureInfo.GetCultureInfo("en-US").TextInfo;
            switch (textCase) {
                case TextCase.Upper:
                    return textInfo.ToUpper(text);
                case TextCase.Lower:
                    return textInfo.ToLower(text);
                case TextCase.Title:
                    // ToTitleCase leaves all-caps words alone, so the text is lowered first.
                    return textInfo.ToTitleCase(textInfo.ToLower(text));
                // Lowers everything, then uppercases only the first character, so "hELLO World"
                // becomes "Hello world".
                case TextCase.Sentence:
                    text = textInfo.ToLower(text);
                    return text.Length > 0 ? textInfo.ToUpper(text[0]) + text.Substring(1) : text;
                // A character equal to its uppercase form is lowered, and any other is raised.
                // Characters without case go through ToLower and stay the same.
                case TextCase.Toggle:
                    var chars = text.ToCharArray();
                    for (int i = 0; i < chars.Length; i++) {
                        chars[i] = chars[i] == textInfo.ToUpper(chars[i]) ? textInfo.ToLower(chars[i]) : textInfo.ToUpper(chars[i]);
                    }
                    return new string(chars);
                default:
                    return text;
            }
        }
    }
}
