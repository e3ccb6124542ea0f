/*
 * Keeps a styled text document in one StringBuilderContent store and sends each undoable edit
 * through the change stack. Each such edit first snapshots the text, span styles or block styles
 * it will touch. Inside ChangeStack.Apply it then makes the change, raises Changed with the start
 * index and old and new lengths, and registers an undo closure that writes the snapshot back and
 * raises Changed again. Insert flattens the incoming blocks into one string, inserts it once, and
 * then restyles each resulting block and span from cumulative offsets. Block-style edits split
 * saved style runs into one entry per block and recompute list indentation from the font size at
 * each block's start. The Text setter and ApplyInternal write content directly without recording
 * an undo step, and a theme style change is reported as a change to the whole text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Text
{
    internal class Document : DocumentBase, IWritableDocument
    {
        /// <summary>
        /// Single backing store for characters, span styles and block styles; every read and write
        /// in this class goes through it.
        /// </summary>
        private readonly StringBuilderContent content = new StringBuilderContent();
        /// <summary>
        /// Each undoable edit hands this stack a do-action that appends its undo closures to the
        /// supplied list.
        /// </summary>
        private readonly IChangeStack<ChangeTag> changeStack;
        /// <summary>
        /// The constructor only stores this value; its Changed handler is attached only by
        /// SetThemeStyle.
        /// </summary>
        private IDynamicBlockStyle themeStyle;

        /// <summary>
        /// Length limit passed to Fit for the quoted text in change descriptions such as Insert
        /// "..." or Delete "...".
        /// </summary>
        private const int MaxSnippetLength = 20;

        public Document(IChangeStack<ChangeTag> changeStack, IDynamicBlockStyle themeStyle)
        {
            this.changeStack = changeStack;
            this.themeStyle = themeStyle;
        }

        public string Text 
        {
            get => content.Text;
            // Replaces the whole text without using the change stack, so no undo step is recorded
            // for it.
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                // Read before deleting, because after the Delete the content length is zero.
                var oldLength = content.Length;
                var newLength = value.Length;

                content.Delete(new Range(0, oldLength));
                content.Append(value);

                // Reported as one change starting at 0; for example, replacing "abc" with "hello"
                // gives old length 3 and new length 5. Note that this overload takes the new
                // length before the old one.
                FireChanged(0, newLength, oldLength);
            }
        }

        public int Length => content.Length;

        public override IContent Content  => content;

        public override IDynamicBlockStyle ThemeStyle => themeStyle;

        public IChangeStack<ChangeTag> ChangeStack => changeStack;

        /// <summary>
        /// Moves the Changed subscription from the old style to the new one so only the current
        /// theme style triggers updates; null is accepted and leaves nothing subscribed.
        /// </summary>
        public void SetThemeStyle(IDynamicBlockStyle value)
        {
            if (themeStyle != null)
            {
                themeStyle.Changed -= OnThemeStyleChanged;
            }

            themeStyle = value;
            if (themeStyle != null)
            {
                themeStyle.Changed += OnThemeStyleChanged;
            }

            // Always reports a whole-document change, even when the new value is null or the same
            // object.
            OnThemeStyleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Theme styling affects every block, so any theme change is reported as a change to the
        /// full text range.
        /// </summary>
        private void OnThemeStyleChanged(object sender, EventArgs eventArgs)
        {
            FireChanged();
        }

            /// <summary>
            /// The text of all blocks is inserted in one call. Block and span styles are then set
            /// per inserted block, and the undo step deletes exactly the inserted characters.
            /// </summary>
            public void Insert(InsertionPoint point, IContent newContent, Zaldaren.Model.Text.TextStyles.ITextStyleFactory textStyleFactory = null, Zaldaren.Model.Text.TextStyles.IThemeTextStyleFactory themeTextStyleFactory = null)
        {
            // Materialised once because the blocks are counted, indexed and enumerated several
            // times below.
            var newBlocks = newContent.Blocks.ToList();

            if (newBlocks.Count == 0)
                return;

            // Writes the factories onto the caller's block style objects; null arguments overwrite
            // any factory they already held.
            newBlocks.ForEach(block =>
            {
                block.Style.TextStyleFactory = textStyleFactory;
                block.Style.ThemeTextStyleFactory = themeTextStyleFactory;
            });

            // Build up our end up block offsets
            var newText = new StringBuilder(newContent.Length);
            // Holds Count + 1 cumulative offsets. For example, block texts of lengths 3 and 2 give
            // [0, 3, 5], so block i covers offsets[i] to offsets[i + 1] relative to the insertion
            // index.
            var offsets = new List<int>(newBlocks.Count) { 0 };
            for (int i = 0; i < newBlocks.Count; ++i)
            {
                newText.Append(newBlocks[i].Text);
                offsets.Add(newText.Length);
            }

            var insertedText = newText.ToString();
            var changeTagDescription = string.Format("Insert \"{0}\"", insertedText.Fit(MaxSnippetLength));

            this.ChangeStack.Apply(undoSteps =>
            {
                // Sampled before the text is inserted, so it says whether the insertion point was
                // at a block end in the original content; the check after the insert is made on
                // the changed content.
                var isInChunk = Content.IsBlockEnd(point.EditIndex);

                content.Insert(point, insertedText);

                int index = point.EditIndex;
                bool isInsertingAtBlockEnd = Content.IsBlockEnd(index);
                // Both block styles are captured once, before the loop, from the block containing
                // the insertion index. textStyle can be replaced inside the loop, and later blocks
                // then see the replacement.
                IBlockStyle initialBlockStyle = content.BlockStyleAt(index);
                IBlockStyle textStyle = content.GetBlockStyleAt(index);
                // The surrounding span style, filtered by the point's inheritance mode, is stacked
                // after each inserted span style below.
                ISpanStyle boxedSpanStyle = FilterBoxedInsertionStyle(content.GetSpanStyleAt(index), point);

                for (int i = 0; i < newBlocks.Count; ++i)
                {
                    var isFirstBlock = i == 0;
                    // Evaluated at the insertion index rather than at the block's own offset, so
                    // it gives the same answer for every block in one insert unless the styling
                    // calls change it.
                    var isBlockStart = Content.IsBlockStart(index);

                    // Widened to the whole block, so block styling covers the full paragraph even
                    // when the inserted piece starts or ends inside one.
                    var range = content.ExpandToBlock(new Range(index + offsets[i], index + offsets[i + 1]));
                    // A first piece that lands in the middle of an existing block keeps that
                    // block's style; only pieces that start a block are restyled.
                    if (isBlockStart || !isFirstBlock)
                    {

                        // Set block style predecessor
                        var blockStyle = newBlocks[i].Style;
                        // Uses the supplied factory when it yields a style and falls back to
                        // TextStyleFactoryProvider when the factory is null or returns null.
                        var scopedTextStyle = ((textStyleFactory?.GetTextStyle(textStyle?.TextStyle))
                            ?? TextStyleFactoryProvider.GetTextStyle(textStyle?.TextStyle));


                            // Splitting with a single newline at the end of a heading block
                            // switches textStyle to the normal style, so the new block after the
                            // heading is plain text.
                            if (isInsertingAtBlockEnd && newContent.Text == "\n" && scopedTextStyle != null && scopedTextStyle.Level.IsHeading())
                        {
                            textStyle = new BlockStyle(textStyle.ExplicitProperties, BaseSpanStyle.NormalStyleRef, 1);
                        }

                        // With no text style available, the normal style reference is used.
                        var textStyleRef = textStyle?.TextStyle ?? BaseSpanStyle.NormalStyleRef;

                        if (newContent.Text == "\n")
                        {

                            // DEV NOTE: Inserting a new empty should just add a new empty block with the same styling as the block that was split
                            // UNLESS the split occurred at the end of a block, in which case we should just ignore the block style of the initial block, and use the style at that index
                            // Unless it's the last block.
                            var finalBlock = isInChunk && !(index == 0 && isFirstBlock) ? new BlockStyle(newBlocks[i].Style, textStyleRef, 1) : initialBlockStyle;
                            // For example, inserting "\n" at index 0 of the first block falls back
                            // to initialBlockStyle even when the point was at a block end.
                            blockStyle = finalBlock;

                        }
                        else if (point.StyleInhertance != InsertionStyleInheritance.Preserve)
                        {
                            // content already contains the inserted text here, so newContent.Text
                            // equals content.Text only when the document was empty before the
                            // insert; that case is restyled unless inheritance is None.
                            if ((newContent.Text != content.Text && (index == 0 || isBlockStart))
                                || (newContent.Text == content.Text && point.StyleInhertance != InsertionStyleInheritance.None))
                            {
                                blockStyle = new BlockStyle(newBlocks[i].Style, textStyleRef, 1);
                            }
                        }


                        // The stacked style lists the factory-carrying AppliedBlockStyle first,
                        // then the chosen block's explicit properties, then the text style.
                        content.SetBlockStyle(range, BlockStyles.Stacked(new IBlockStyle[] { new AppliedBlockStyle { ThemeTextStyleFactory = themeTextStyleFactory, TextStyleFactory = textStyleFactory }, blockStyle.ExplicitProperties, textStyle }));

                    }

                    // Span ranges are relative to their block and are shifted by index +
                    // offsets[i] to absolute positions below.
                    var spans = newBlocks[i].Spans.WithRanges();

                    // Set block span Styles
                    foreach (var pair in spans)
                    {
                        content.SetSpanStyle(pair.Key.Offset(index + offsets[i]), SpanStyles.Stacked(new[] { FilterBoxedInsertionStyle(pair.Value.Style, point), boxedSpanStyle }));
                    }

                    // Set block end span Style
                    content.SetSpanStyle(new Range(range.End, range.End), SpanStyles.Stacked(new[] { FilterBoxedInsertionStyle(newBlocks[i].EndBlockSpanStyle, point), boxedSpanStyle }));
                }

                // A pure insertion: old length 0, new length equal to the inserted text.
                FireChanged(index, newText.Length, 0);
                // The undo step removes the inserted characters and reports them as removed (new
                // length 0).
                undoSteps.Add(() =>
                {
                    content.Delete(new Range(index, index + newText.Length));
                    FireChanged(index, 0, newText.Length);
                });
            }, new ChangeTag(ChangeType.Insert), changeTagDescription);
        }

        /// <summary>
        /// Null styles and points with inheritance None pass through unchanged; otherwise a copy
        /// with the boxed and variable fields cleared is returned.
        /// </summary>
        private static ISpanStyle FilterBoxedInsertionStyle(ISpanStyle style, InsertionPoint point)
        {
            if (point.StyleInhertance == InsertionStyleInheritance.None || style == null)
                return style;

            return CreateUnboxedSpanStyle(style);
        }

        /// <summary>
        /// Copies the style through the SpanStyle copy constructor and clears the three boxed
        /// fields and VariableName; the argument object is left as it was.
        /// </summary>
        internal static ISpanStyle CreateUnboxedSpanStyle(ISpanStyle style)
        {
            return new SpanStyle(style)
            {
                BoxedDarkColor = null,
                BoxedLightColor = null,
                BoxedStyle = null,
                VariableName = null
            };
        }

        /// <summary>
        /// Replaces characters one for one so that span and block ranges stay valid. "ab\ncd" may
        /// become "xy\nzw", but not "abc\nd", because the newline moves. The change is recorded
        /// under an Insert tag.
        /// </summary>
        public void ReplaceTextKeepStyles(Range range, string text)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            var changeTagDescription = string.Format("Insert \"{0}\"", text.Fit(MaxSnippetLength));
            // The saved text serves both for the alignment checks below and as the content that
            // undo writes back.
            var savedText = content.Substring(range);

            if (text.Length != savedText.Length)
                throw new ArgumentException("Replacement text must be the same length as the replaced range", nameof(text));

            for (int i = 0; i < text.Length; ++i)
            {
                // A character must be a newline in the new text exactly when it is one in the old,
                // so block boundaries never move.
                if ((text[i] == '\n') != (savedText[i] == '\n'))
                    throw new ArgumentException("Replacement text blocks must align with existing blocks", nameof(text));
            }

            this.ChangeStack.Apply(
                undoSteps =>
                {
                    content.ReplaceTextKeepStyles(range, text);

                    // Length is unchanged, so the range overload reports equal old and new
                    // lengths.
                    FireChanged(range);
                    undoSteps.Add(() =>
                    {
                        content.ReplaceTextKeepStyles(range, savedText);
                        FireChanged(range);
                    });
                },
                new ChangeTag(ChangeType.Insert),
                changeTagDescription);
        }

        /// <summary>
        /// An empty range returns at once, with no change stack entry and no event.
        /// </summary>
        public void Delete(Range range)
        {
            if (range.Length == 0)
                return;

            var savedText = content.Substring(range);
            var savedStyles = content.GetSpanStyles(range).ToList();
            // Block styles are saved over the range widened to whole blocks, since deleting a
            // newline merges two blocks into one.
            var savedBlockStyles = content.GetBlockStyles(content.ExpandToBlock(range)).ToList();
            var changeTagDescription = string.Format("Delete \"{0}\"", savedText.Fit(MaxSnippetLength));

            this.ChangeStack.Apply(
                undoSteps =>
                {
                    content.Delete(range);

                    FireChanged(range.Begin, 0, range.Length);
                    undoSteps.Add(() =>
                    {
                        // Re-inserts with inheritance None so the restored text does not take on
                        // neighbouring styles before the saved ones are reapplied.
                        content.Insert(new InsertionPoint(range.Begin, InsertionStyleInheritance.None), savedText);

                        content.SetSpanStyles(range, savedStyles);
                        content.SetBlockStyles(range, savedBlockStyles);

                        FireChanged(range.Begin, savedText.Length, 0);
                    });
                },
                new ChangeTag(ChangeType.Delete),
                changeTagDescription);
        }

        /// <summary>
        /// Overlays the given style on every existing span in the range and fills the gaps with it
        /// alone. join follows ChangeStack.InTransaction, while the reset methods pass false.
        /// </summary>
        public void Apply(Range range, ISpanStyle spanStyle)
        {
            var savedStyles = content.GetSpanStyles(range).ToList();
            // The helper is a lazy iterator over the saved list, so each enumeration inside the
            // do-action yields the same pairs.
            var appliedStyles = Apply(range, spanStyle, savedStyles);

            this.ChangeStack.Apply(
                undoSteps =>
                {
                    content.SetSpanStyles(range, appliedStyles);
                    
                    FireChanged(range);
                    undoSteps.Add(() =>
                    {
                        content.SetSpanStyles(range, savedStyles);
                        FireChanged(range);
                    });
                },
                new ChangeTag(ChangeType.Style),
                "Apply Character Style",
                join: ChangeStack.InTransaction
            );
        }

        public void RemoveHyperlinkFormatting(Range range)
        {
            var savedStyles = content.GetSpanStyles(range).ToList();
            // Each span is copied with its link id cleared and underline turned off, even when the
            // span was not a link. Foreground and link colours are cleared only when they are
            // hyperlink theme colours.
            var updatedStyles = savedStyles.ConvertAll(pair =>
            {
                var style = new SpanStyle(pair.Value)
                {
                    LinkId = Guid.Empty,
                    FontIsUnderline = false
                };

                if (IsHyperlinkThemeColor(style.LinkColor))
                {
                    style.LinkColor = null;
                }

                if (IsHyperlinkThemeColor(style.ForegroundColor))
                {
                    style.ForegroundColor = null;
                }

                return new KeyValuePair<Range, ISpanStyle>(pair.Key, style);
            });

            this.ChangeStack.Apply(
                undoSteps =>
                {
                    content.SetSpanStyles(range, updatedStyles);

                    FireChanged(range);
                    undoSteps.Add(() =>
                    {
                        content.SetSpanStyles(range, savedStyles);
                        FireChanged(range);
                    });
                },
                new ChangeTag(ChangeType.Style),
                "Remove hyperlink formatting",
                join: ChangeStack.InTransaction
            );
        }

        public IEnumerable<KeyValuePair<Range, ISpanStyle>> GetSpanStyles(Range range)
        {
            return content.GetSpanStyles(range);
        }

        public IEnumerable<KeyValuePair<Range, IBlockStyle>> GetBlockStyles(Range range)
        {
            return content.GetBlockStyles(range);
        }

        /// <summary>
        /// Performs the same merge as the span Apply, but writes straight to content, with no undo
        /// step and no Changed event.
        /// </summary>
        public void ApplyInternal(Range range, ISpanStyle spanStyle)
        {
            content.SetSpanStyles(range, Apply(range, spanStyle, content.GetSpanStyles(range).ToList()));
        }

        /// <summary>
        /// Clears every span style in the range. With preserveHyperlinks, each saved span gets a
        /// fresh style that carries only its link id, so link colours and underline are not kept.
        /// </summary>
        public void ResetSpanStyle(Range range, bool preserveHyperlinks = false)
        {
            IEnumerable<KeyValuePair<Range, ISpanStyle>> GetResetStyles(List<KeyValuePair<Range, ISpanStyle>> savedStyles)
            {
                if (preserveHyperlinks)
                {
                    return savedStyles.Select(savedStyle => new KeyValuePair<Range, ISpanStyle>(savedStyle.Key, new SpanStyle { LinkId = savedStyle.Value.LinkId })).ToList();
                }
                else
                {
                    return Enumerable.Empty<KeyValuePair<Range, ISpanStyle>>();
                }
            }

            var savedStyles = content.GetSpanStyles(range).ToList();
            this.ChangeStack.Apply(
                undoSteps =>
                {
                    
                    // The replacement styles are built inside the do-action from the snapshot
                    // taken before it.
                    var updatedStyles = GetResetStyles(savedStyles);

                    content.SetSpanStyles(range, updatedStyles);

                    FireChanged(range);
                    undoSteps.Add(() =>
                    {
                        content.SetSpanStyles(range, savedStyles);
                        FireChanged(range);
                    });
                },
                new ChangeTag(ChangeType.Style),
                "Reset Character Style",
                join: false
            );
        }

        /// <summary>
        /// Clears block styles on the range widened to whole blocks, then always puts list styles
        /// and their margins back; undo restores the full snapshot.
        /// </summary>
        public void ResetBlockStyle(Range range)
        {
            range = content.ExpandToBlock(range);
            var savedStyles = content.GetBlockStyles(range).ToList();
            this.ChangeStack.Apply(
                undoSteps =>
                {
                    content.SetBlockStyles(range, Enumerable.Empty<KeyValuePair<Range, IBlockStyle>>());
                    RestoreLists(savedStyles);

                    FireChanged(range);
                    undoSteps.Add(() =>
                    {
                        content.SetBlockStyles(range, savedStyles);
                        FireChanged(range);
                    });
                },
                new ChangeTag(ChangeType.Style),
                "Reset Block Style",
                join: false
            );

        }

        public void Apply(Range range, IBlockStyle style, RangeExpansion expansion = RangeExpansion.None)
        {
            // Widened to whole blocks first and then by the requested expansion, so the snapshot
            // and the new styles cover the same range.
            range = content.ExpandToBlock(range);
            range = content.Expand(range, expansion);
            var savedStyles = content.GetBlockStyles(range).ToList();

            // Materialised before the change stack runs, because this iterator reads content
            // (block extents, font sizes) and must see it before SetBlockStyles changes it.
            var appliedStyles = this.Apply(range, style, savedStyles).ToList();

            this.ChangeStack.Apply(
                undoSteps =>
                {
                    content.SetBlockStyles(range, appliedStyles);
                    FireChanged(range);
                    undoSteps.Add(() =>
                    {
                        content.SetBlockStyles(range, savedStyles);
                        FireChanged(range);
                    });
                },
                new ChangeTag(ChangeType.Style),
                "Apply Block Style",
                join: false
            );
        }

        /// <summary>
        /// Clears both block and span styles on whole blocks. Each flag restores part of the
        /// snapshot afterwards: lists, hyperlink spans or boxed spans.
        /// </summary>
        public void ResetStyle(Range range, PreserveStyles preserveStyles = PreserveStyles.None)
        {
            range = content.ExpandToBlock(range);
            var savedStyles = content.GetBlockStyles(range).ToList();
            var savedSpanStyles = content.GetSpanStyles(range).ToList();

            this.ChangeStack.Apply(
                undoSteps =>
                {
                    content.SetBlockStyles(range, Enumerable.Empty<KeyValuePair<Range, IBlockStyle>>());

                    if (preserveStyles.HasFlag(PreserveStyles.Lists))
                        RestoreLists(savedStyles);

                    content.SetSpanStyles(range, Enumerable.Empty<KeyValuePair<Range, ISpanStyle>>());

                    if (preserveStyles.HasFlag(PreserveStyles.Hyperlinks))
                        RestoreHyperlinks(savedSpanStyles);

                    if (preserveStyles.HasFlag(PreserveStyles.Boxed))
                        RestoreBoxed(savedSpanStyles);

                    FireChanged(range);
                    undoSteps.Add(() =>
                    {
                        content.SetBlockStyles(range, savedStyles);
                        content.SetSpanStyles(range, savedSpanStyles);
                        FireChanged(range);
                    });
                },
                new ChangeTag(ChangeType.Style),
                "Reset Block Style",
                join: false
            );
        }

        private void RestoreHyperlinks(IEnumerable<KeyValuePair<Range, ISpanStyle>> savedStyles)
        {
            // A span whose link id is set and non-empty is reapplied with its complete saved
            // style, not only the link.
            foreach (var pair in savedStyles.Where(pair => pair.Value.LinkId is Guid id && id != Guid.Empty))
            {
                // If this is a hyperlink, reapply the hyperlink style
                content.SetSpanStyle(pair.Key, pair.Value);
            }
        }

        private void RestoreBoxed(IEnumerable<KeyValuePair<Range, ISpanStyle>> savedStyles)
        {
            // A span carrying a boxed style is likewise reapplied whole.
            foreach (var pair in savedStyles.Where(pair => pair.Value.BoxedStyle.HasValue))
            {
                content.SetSpanStyle(pair.Key, pair.Value);
            }
        }



        private void RestoreLists(IEnumerable<KeyValuePair<Range, IBlockStyle>> savedStyles)
        {
            // Only blocks whose list type is other than None are restored, and only their list
            // style, leading margin and first-line margin are restored.
            foreach (var pair in savedStyles.Where(pair => pair.Value.ListStyle != null && pair.Value.ListStyle.ListType != Zaldaren.Model.Text.ListType.None))
            {
                content.SetBlockStyle(pair.Key, new AppliedBlockStyle
                {
                    ListStyle = pair.Value.ListStyle,
                    LeadingMargin = pair.Value.LeadingMargin,
                    FirstLineMargin = pair.Value.FirstLineMargin
                });
            }
        }

        /// <summary>
        /// Assumes the current spans are ordered by position. For example, a range 0..10 with A on
        /// 2..5 and B on 5..7 yields [0,2) S, [2,5) S over A, [5,7) S over B and [7,10) S.
        /// </summary>
        private static IEnumerable<KeyValuePair<Range, ISpanStyle>> Apply(Range range, ISpanStyle spanStyle, IEnumerable<KeyValuePair<Range, ISpanStyle>> currentStyles)
        {
            var position = range.Begin;

            foreach (var pair in currentStyles)
            {
                if (position < pair.Key.Begin)
                    yield return new KeyValuePair<Range, ISpanStyle>(new Range(position, pair.Key.Begin), spanStyle);

                yield return new KeyValuePair<Range, ISpanStyle>(
                    pair.Key,
                    SpanStyles.Stacked(spanStyle, pair.Value)
                    );

                position = pair.Key.End;
            }

            if (position < range.End)
                yield return new KeyValuePair<Range, ISpanStyle>(new Range(position, range.End), spanStyle);
        }

        /// <summary>
        /// True only for the two hyperlink theme colour types; a null colour gives false.
        /// </summary>
        private static bool IsHyperlinkThemeColor(Zaldaren.Model.Text.TextColor? color)
        {
            return color != null && (
                color.Value.ThemeColorType == Enums.ThemeColorType.Hyperlink ||
                color.Value.ThemeColorType == Enums.ThemeColorType.FollowedHyperlink
            );
        }

        /// <summary>
        /// Works like the span merge, but first splits existing runs into single blocks. Gaps and
        /// any tail past the last run are stacked on an empty base style.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, IBlockStyle>> Apply(Range range, IBlockStyle style, IEnumerable<KeyValuePair<Range, IBlockStyle>> currentStyles)
        {
            var position = range.Begin;

            foreach (var pair in StylesByBlock(currentStyles))
            {
                // Fill a gap
                if (position < pair.Key.Begin)
                {
                    yield return RangeStyle(position, pair.Key.Begin, style, BlockStyles.EmptyStyle);
                }

                yield return RangeStyle(pair.Key, style, pair.Value);

                position = pair.Key.End;
            }

            // Piece at the end if the range extends past the block stylings
            if (position < range.End)
                yield return RangeStyle(position, range.End, style, BlockStyles.EmptyStyle);
        }

        /// <summary>
        /// Splits each run into one pair per block by expanding from the current position. For
        /// example, a run over three paragraphs yields three pairs with the same style. An empty
        /// run is kept only when it sits at the end of the document.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, IBlockStyle>> StylesByBlock(IEnumerable<KeyValuePair<Range, IBlockStyle>> styles)
        {
            foreach (var pair in styles)
            {
                var position = pair.Key.Begin;
                while (position < pair.Key.End)
                {
                    Range blockRange = content.ExpandToBlock(new Range(position, position));
                    yield return new KeyValuePair<Range, IBlockStyle>(blockRange, pair.Value);
                    position = blockRange.End;
                }

                // If the last block has an empty range, we need to make sure it still has styling. We can omit empty blocks
                // in the middle after alignment.
                if (pair.Key.Begin == pair.Key.End)
                {
                    // If it's empty and at the end of the document, make sure to style it.
                    if (pair.Key.Begin == content.Length)
                    {
                        yield return new KeyValuePair<Range, IBlockStyle>(pair.Key, pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Splits list-style runs per block in the same way.
        /// </summary>
        private IEnumerable<KeyValuePair<Range, IListStyle>> StylesByBlock(IEnumerable<KeyValuePair<Range, IListStyle>> styles)
        {
            foreach (var pair in styles)
            {
                var position = pair.Key.Begin;
                while (position < pair.Key.End)
                {
                    Range blockRange = content.ExpandToBlock(new Range(position, position));
                    yield return new KeyValuePair<Range, IListStyle>(blockRange, pair.Value);
                    position = blockRange.End;
                }

                // If the last block has an empty range, we need to make sure it still has styling. We can omit empty blocks
                // in the middle after alignment.
                if (pair.Key.Begin == pair.Key.End)
                {
                    // If it's empty and at the end of the document, make sure to style it.
                    if (pair.Key.Begin == content.Length)
                    {
                        yield return new KeyValuePair<Range, IListStyle>(pair.Key, pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that builds the range from start and end positions.
        /// </summary>
        private KeyValuePair<Range, IBlockStyle> RangeStyle(int start, int end, IBlockStyle style, IBlockStyle baseStyle)
        {
            var range = new Range(start, end);
            return RangeStyle(range, style, baseStyle);
        }

        private KeyValuePair<Range, IBlockStyle> RangeStyle(Range range, IBlockStyle style, IBlockStyle baseStyle)
        {
            // Each piece is measured from its own start, so indentation uses that block's font
            // size.
            return new KeyValuePair<Range, IBlockStyle>(range, AdjustLeadingMarginForListStyle(style, baseStyle, range.Begin));
        }

        /// <summary>
        /// Without a list style, or with the same list as the base, the two styles are simply
        /// stacked. Otherwise the margins are recomputed. Example: a 12 pt font with Arabic
        /// numbering gives an indent of 36. A base with leading margin 10 and first-line margin -20
        /// gives a first-line margin of 0 after clamping, and a leading margin of max(0 + 36, 10) =
        /// 36.
        /// </summary>
        private IBlockStyle AdjustLeadingMarginForListStyle(IBlockStyle style, IBlockStyle baseStyle, int blockStyleStart)
        {
            if (style.ListStyle == null || style.ListStyle.Equals(baseStyle.ListStyle))
                return BlockStyles.Stacked(style, baseStyle);

            // The int cast truncates: 11 pt × 1.5 gives 16.
            var fontSize = (int)(FontSizeAt(blockStyleStart) * ListStyleDefaultIndentMultiplier(style));

            // Negative styles are expected to align text with the margin, so we process them differently
            var firstLineMargin = Math.Max(Math.Min(baseStyle.LeadingMargin ?? 0, baseStyle.FirstLineMargin ?? 0), 0);

            // When the new list type is null, the base's list decides whether the indent applies;
            // a None list keeps the leading margin at the first-line margin.
            var blockStyle = new AppliedBlockStyle(style)
            {
                FirstLineMargin = firstLineMargin,
                LeadingMargin = style.ListStyle.ListType != null 
                    ? style.ListStyle.IsNone 
                        ? firstLineMargin 
                        : Math.Max(firstLineMargin + fontSize, baseStyle.LeadingMargin ?? 0) 
                    : (baseStyle.ListStyle ?? ListStyles.None).IsNone 
                        ? firstLineMargin 
                        : Math.Max(firstLineMargin + fontSize, baseStyle.LeadingMargin ?? 0)
            };

            return BlockStyles.Stacked(blockStyle, baseStyle);
        }

        /// <summary>
        /// Any list type not named here, such as a bulleted list, uses the default multiplier of 3.
        /// </summary>
        private static double ListStyleDefaultIndentMultiplier(IBlockStyle style)
        {
            // Numeric and alphabetical list styles have different rectangle widths generated,
            // hence we need to apply a different default list indentation in each case.
            switch (style.ListStyle.ListType)
            {
                case Zaldaren.Model.Text.ListType.ListNumberAsLCLetter:
                    return 1.5;
                case Zaldaren.Model.Text.ListType.ListNumberAsUCLetter:
                case Zaldaren.Model.Text.ListType.ListNumberedAsArabic:
                    return 3;
                case Zaldaren.Model.Text.ListType.ListNumberAsLCRoman:
                case Zaldaren.Model.Text.ListType.ListNumberAsUCRoman:
                    return 4.5;
                default:
                    return 3;
            }
        }

        /// <summary>
        /// Called with a block's start index, so the first character's size decides that block's
        /// list indent.
        /// </summary>
        private float FontSizeAt(int charIndex)
        {
            // Span, block and theme styles are stacked, so the theme is expected to supply a font
            // size; without a theme the default base does. If none of them does, reading Value throws.
            var spanStyle = SpanStyles.Stacked(
                content.SpanStyleAt(charIndex),
                content.BlockStyleAt(charIndex).BaseSpanStyle,
                ThemeStyle?.BaseSpanStyle ?? SpanStyles.DefaultBase);

            return spanStyle.FontSize.Value;
        }
    }
}
