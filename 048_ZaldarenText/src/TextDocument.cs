/*
 * Wraps an editor and its layout as a text document: it reads and replaces the editor's writable
 * document as plain text or serialized state, and hands out ranges, a selection, hyperlinks,
 * variable bounds and font-family runs. Every full replacement goes through SetDocument, which
 * empties the document, sets the theme, inserts the new content scaled by the current scale and
 * clears the undo stack. The scale field is the shared state: State divides it out when saving,
 * and the Scale setter briefly stores a ratio in it so that re-inserting existing content rescales
 * it. The static helpers parse a string as RTF, a serialized document, serialized content or plain
 * text, and then read or rewrite it without needing an editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Text.Xml;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.RichText;

namespace Zaldaren.Text
{
    public class TextDocument : ITextDocument, IHyperlinks, IContentHost
    {
        private readonly IEditor editor;
        private readonly ILayout layout;
        /// <summary>
        /// Created on the first read of Selection and reused afterwards; its range is refreshed
        /// from the editor on each read.
        /// </summary>
        private TextSelectionRange selection;
        /// <summary>
        /// Display scale of the content; State divides by it, so at a scale of 2 the saved state is
        /// written at half the displayed size.
        /// </summary>
        private float scale = 1f;

        public TextDocument(IEditor editor, ILayout layout)
        {
            this.editor = editor;
            this.layout = layout;
        }

        private IWritableDocument Document => editor.Document;
        IContent IContentHost.Content => Content;
        IBlockStyle IContentHost.ThemeStyle => Document.ThemeStyle;
        private IContent Content => Document.Content;

        private void SetDocument(IContent content) => SetDocument(content, scale);

        /// <summary>
        /// The caret is reset before the delete so it never points past the now-empty content.
        /// Block style factories are set on the incoming content itself, so the caller's blocks are
        /// changed. The content is scaled by the scale field, not by themeScale.
        /// </summary>
        private void SetDocument(IContent content, float themeScale)
        {
            editor.SetCaret(new Caret(0, 0));
            Document.Delete(new Range(0, Content.Length));
            Document.ResetStyle(new Range(0,0), PreserveStyles.None);
            
            // A scale of exactly 1 uses the editor theme unwrapped; any other value wraps it in a
            // scaled theme.
            if (themeScale == 1)
            {
                Document.SetThemeStyle(editor.ThemeStyle);
            }
            else
            {
                Document.SetThemeStyle(new ScaledDynamicBlockStyle(editor.ThemeStyle, themeScale));
            }

            foreach (var block in content.Blocks)
            {
                block.Style.TextStyleFactory = TextStyleFactory;
                block.Style.ThemeTextStyleFactory = ThemeTextStyleFactory;
            }

            Document.Insert(new InsertionPoint(), new ScaledContent(content, Scale, Document.ThemeStyle), TextStyleFactory, ThemeTextStyleFactory);
            // Clearing the change stack means a load or rescale cannot be undone back into the
            // previous content.
            Document.ChangeStack.Clear();
        }

        private ITextRange GetRange(Range range)
        {
            return new TextRange(editor, layout, range);
        }

        public string Text
        {
            get => Content.Text;
            // Setting text replaces all content as unformatted text and also discards undo
            // history.
            set => SetDocument(new StringContent(value));
        }

        /// <summary>
        /// Saved at the current scale, unlike State, which is divided back down by Scale.
        /// </summary>
        public string ScaledState => Serializer.SaveDocument(Document);

        public string State 
        {
            get => Serializer.SaveDocument(new ScaledDocument(Document, 1 / Scale));
            // Formats are tried in order: RTF, then serialized document, then serialized content.
            // Null or empty input gives empty text. RTF that fails to convert throws an
            // ArgumentException, while a document or content that fails to load falls back to
            // plain text.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Text = string.Empty;
                    return;
                }

                if (DocumentStateHelper.IsRtf(value))
                {
                    var content = RtfConverter.RtfToContent(value, layout.ColorFactory);
                    if (content == null)
                        throw new ArgumentException("Could not load RTF", nameof(value));

                    SetDocument(content);
                    return;
                }

                IContent state = null;

                if (DocumentStateHelper.IsDocument(value))
                {
                    var doc = Serializer.LoadDocument(value);
                    if (doc != null)
                        state = doc.Content;
                }
                else if (DocumentStateHelper.IsContent(value))
                {
                    state = Serializer.LoadContent(value);
                }

                
                // Also reached when the string matches no known format, so any unrecognized input
                // is shown verbatim as text.
                if (state == null)
                {
                    SetDocument(new StringContent(value));
                    return;
                }

                SetDocument(state);
            }
        }

        public float Scale
        {
            get => scale;
            set
            {
                if (scale != value)
                {
                    // For the duration of SetDocument, scale holds the ratio new/old. For example,
                    // going from 2 to 3 gives 1.5, so content already at scale 2 is multiplied by
                    // 1.5 and ends at 3. It is then restored to the absolute value.
                    scale = value / scale;
                    // Re-inserting the current content through SetDocument applies the ratio and
                    // also clears the undo stack.
                    // The theme is wrapped from the unscaled editor theme, so it takes the new
                    // absolute scale rather than the ratio.
                    SetDocument(new StringContent(Document.Content), value);
                    scale = value;
                }
            }
        }

        public ITextStyleFactory TextStyleFactory
        {
            get => editor.TextStyleFactory;
            set => editor.TextStyleFactory = value;
        }

        /// <summary>
        /// Assigned to every block and passed to Insert whenever SetDocument loads content.
        /// </summary>
        public IThemeTextStyleFactory ThemeTextStyleFactory { get; set; }

        public ITextRange Selection
        {
            get
            {
                // The cached selection object is kept and moved to the editor's current formatting
                // range, so callers holding it see the latest range.
                var range = editor.FormattingRange();
                if (selection != null && selection.Range != range)
                {
                    selection.Range = range;
                }

                return selection ?? (selection = new TextSelectionRange(editor, layout, range));
            }
        }

        public IHyperlinks Hyperlinks => this;


        /// <summary>
        /// Flattens the current content against the editor's theme, font cache and colour factory,
        /// then divides by Scale so the result is unscaled like State.
        /// </summary>
        public string FlattenState(FlattenStateOptions flattenStateOptions, ITextStyleFactory textStyleFactory, bool simplify)
        {
            return Serializer.SaveDocument(
                new ScaledDocument(
                    new Xml.Document(
                        new FlattenedStringContent(Document.Content, editor.ThemeStyle, editor.FontCache, editor.ColorFactory, flattenStateOptions, textStyleFactory, simplify)),
                    1/Scale));
        }

        /// <summary>
        /// Like FlattenState, but flattens with the given styles, source and destination base
        /// formats and source scale factor; the result is also unscaled by 1/Scale.
        /// </summary>
        public string ApplyStyleDelta(IEnumerable<ITextStyle> textStyles, ITextBaseFormat sourceTextBaseFormat, ITextBaseFormat destinationTextBaseFormat, float sourceScaleFactor)
        {
            return Serializer.SaveDocument(
                new ScaledDocument(
                    new Xml.Document(
                        new FlattenedStringContent(Document.Content, textStyles, sourceTextBaseFormat, destinationTextBaseFormat, sourceScaleFactor)),
                    1 / Scale));
        }

        /// <summary>
        /// Style inheritance at the insertion point comes from the content at charIndex. The
        /// returned range covers only the inserted text: inserting "abc" at 5 returns [5, 8).
        /// </summary>
        public ITextRange InsertText(int charIndex, string text)
        {
            Document.Insert(
                new InsertionPoint(charIndex, Content.NaturalInsertionStyleInhertance(charIndex)),
                new StringContent(text));

            return GetRange(new Range(charIndex, charIndex + text.Length));
        }

        /// <summary>
        /// Only another TextDocument is accepted, because its raw content is read directly.
        /// </summary>
        public ITextRange AppendContent(ITextDocument textDocument)
        {
            if (!(textDocument is TextDocument content))
                throw new NotSupportedException("AppendContent only supports instances of ITextDocument implemented by TextDocument");

            // The length is captured before the insert, so the returned range spans exactly the
            // appended content.
            var offset = Content.Length;
            Document.Insert(
                new InsertionPoint(Content.Length, InsertionStyleInheritance.None), content.Content);

            return GetRange(new Range(offset, Content.Length));
        }

        public ITextRange AppendText(string text)
        {
            return InsertText(Content.Length, text);
        }

        public ITextRange ReplaceText(string text)
        {
            // Replaces the text between the begin and end carets. The returned range is then
            // measured from the begin caret as it stands after the edit.
            GetRange(editor.BeginCaret.EditIndex, editor.EndCaret.EditIndex).Text = text;
            return GetRange(editor.BeginCaret.EditIndex, editor.BeginCaret.EditIndex + text.Length);
        }

        public void Paste(PasteFormatting pasteFormatting)
        {
            // Selecting everything first makes the paste replace the whole document rather than
            // insert at the caret.
            editor.SelectAll();
            editor.Paste(pasteFormatting, true);
        }

        public ITextRange GetRange(int start, int end)
        {
            return GetRange(new Range(start, end));
        }

        public void ScaleParagraphMetrics(float paragraphScale)
        {
            // Blocks and ranges are copied to a list first, because Apply changes the document
            // being enumerated.
            foreach (var pair in Document.Content.Blocks.WithRanges().ToList())
            {
                Document.Apply(pair.Key, BlockStyles.Scaled(pair.Value.Style, paragraphScale, Document.ThemeStyle, ScaleStyle.Block));
            }
        }

        public IEnumerable<(string varName, IEnumerable<Rectangle> coords)> Variables
        {
            get
            {
                var result = new List<(string varName, IEnumerable<Rectangle> coords)>();
                
                var content = Document.Content;

                // The base style sets LinkId to Guid.Empty. Each span that has a variable name
                // adds its own entry, so a name split across several spans appears several times.
                // Bounds are copied into a list at once.
                foreach (var pair in content.EffectiveSpanStylesWithRanges(new SpanStyle { LinkId = Guid.Empty }))
                {
                    var (range, span) = pair;

                    if (!string.IsNullOrEmpty(span.VariableName))
                    {
                        var rects = GetRange(range).Bounds.ToList();

                        result.Add((span.VariableName, rects));
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Lazily merges effective span styles into runs of one font family and yields start and
        /// end offsets. A span with no family uses the default base family. Runs merge only when
        /// the names match exactly (case-sensitive) and the spans touch. For example, [0,5) Arial,
        /// [5,9) Arial and [9,12) Times give (Arial,0,9) and (Times,9,12). Empty content yields
        /// nothing.
        /// </summary>
        public IEnumerable<(string fontFamily, int start, int end)> GetFontFamilyRanges()
        {
            // Get effective font families with their ranges
            var themeStyle = Document.ThemeStyle?.BaseSpanStyle ?? SpanStyles.None;
            var fontFamilyRanges = Document.Content.EffectiveSpanStylesWithRanges(themeStyle)
                .Select(pair => new KeyValuePair<Range, string>(
                    pair.Key,
                    pair.Value.FontFamily ?? SpanStyles.DefaultBase.FontFamily));

            // Process ranges and extract variation ranges
            string currentFontFamily = null;
            int currentStart = 0;
            int currentEnd = 0;

            foreach (var fontPair in fontFamilyRanges)
            {
                var spanRange = fontPair.Key;
                var fontFamily = fontPair.Value;

                // Initialize or continue tracking current variation range
                if (currentFontFamily == null)
                {
                    currentFontFamily = fontFamily;
                    currentStart = spanRange.Begin;
                    currentEnd = spanRange.End;
                    continue;
                }
                
                // A gap between spans of the same family starts a new run instead of extending the
                // current one.
                if (currentFontFamily == fontFamily && spanRange.Begin == currentEnd)
                {
                    currentEnd = spanRange.End;
                    continue;
                }
                
                // Variation changed, emit the current range and start a new one
                yield return (currentFontFamily, currentStart, currentEnd);
                currentFontFamily = fontFamily;
                currentStart = spanRange.Begin;
                currentEnd = spanRange.End;
            }

            // Don't forget the last range
            if (currentFontFamily != null)
            {
                // The last run is only emitted here, because the loop emits a run only when the
                // next one starts.
                yield return (currentFontFamily, currentStart, currentEnd);
            }
        }

        /// <summary>
        /// Same merge as GetFontFamilyRanges, but it yields an offset and a length, compares names
        /// ignoring case, and keeps the first spelling seen. For example, [0,4) "arial" and [4,10)
        /// "Arial" give ("arial",0,10). A null sequence yields nothing.
        /// </summary>
        public static IEnumerable<(string fontFamily, int offset, int length)> MergeAdjacentFontRanges(
            IEnumerable<KeyValuePair<Range, string>> fontRanges)
        {
            if (fontRanges == null)
                yield break;

            string currentFont = null;
            var currentStart = 0;
            var currentEnd = 0;

            foreach (var fontPair in fontRanges)
            {
                var range = fontPair.Key;
                var family = fontPair.Value;

                if (currentFont == null)
                {
                    // First range
                    currentFont = family;
                    currentStart = range.Begin;
                    currentEnd = range.End;
                }
                else if (string.Equals(currentFont, family, StringComparison.OrdinalIgnoreCase) &&
                         currentEnd == range.Begin)
                {
                    // Same font and adjacent, extend current range
                    currentEnd = range.End;
                }
                else
                {
                    // Different font or not adjacent, emit current and start new
                    yield return (currentFont, currentStart, currentEnd - currentStart);
                    currentFont = family;
                    currentStart = range.Begin;
                    currentEnd = range.End;
                }
            }

            // Emit the final range
            if (currentFont != null)
            {
                yield return (currentFont, currentStart, currentEnd - currentStart);
            }
        }

        IEnumerable<IHyperlink> IHyperlinks.Hyperlinks
        {
            get
            {
                // Groups consecutive spans with the same LinkId into one hyperlink. Spans that
                // carry Guid.Empty, which the base style gives to unlinked text, form groups that
                // are never yielded, so they act as separators. For example, [0,3) none, [3,7) A,
                // [7,9) A, [9,12) none yield one link over [3,9). Spans whose LinkId is null are
                // skipped without ending the current group.
                var lastLinkId = Guid.Empty;
                var lastRange = Range.None;
                var groupedHyperLinkRange = Range.None;

                foreach (var pair in Document.Content.EffectiveSpanStylesWithRanges(new SpanStyle { LinkId = Guid.Empty }))
                {
                    var (spanRange, spanStyle) = pair;
                        
                    if (spanStyle.LinkId == null)
                        continue;

                    if (spanStyle.LinkId == lastLinkId || 
                        (lastLinkId == Guid.Empty && groupedHyperLinkRange == Range.None))
                    {
                        lastLinkId = spanStyle.LinkId.Value;
                        groupedHyperLinkRange = groupedHyperLinkRange == Range.None ? spanRange : groupedHyperLinkRange.Include(spanRange);
                        continue;
                    }

                    // A change of id closes the current group; it is emitted only if it was a real
                    // link.
                    if (lastLinkId != Guid.Empty)
                    {
                        lastRange = groupedHyperLinkRange;
                        yield return new Hyperlink(GetRange(groupedHyperLinkRange));
                    }
                    
                    lastLinkId = spanStyle.LinkId.Value;
                    groupedHyperLinkRange = spanRange;
                }

                // Emits the trailing group when the content ends inside a link; lastRange keeps a
                // group that was already yielded from being yielded twice.
                if (lastLinkId != Guid.Empty && groupedHyperLinkRange != lastRange)
                {
                    yield return new Hyperlink(GetRange(groupedHyperLinkRange));
                }
            }
        }

        IHyperlink IHyperlinks.Add(Guid id, string text, int start, int length)
        {
            // The replaced span has the given length, but the link style and returned range use
            // the new text's length, so the two may differ.
            GetRange(start, start + length).Text = text;
            Document.Apply(new Range(start, start + text.Length), 
                new SpanStyle
                {
                    LinkId = id, 
                    LinkColor = new TextColor(Enums.ThemeColorType.LinkColor),
                    FontIsUnderline = true
                });

            return new Hyperlink(GetRange(start, start + text.Length));
        }

        void IHyperlinks.Remove(Guid id)
        {
            // The matches are copied to a list before removal, because the enumerator reads the
            // document that Remove changes.
            Hyperlinks.Hyperlinks.Where(hyperlink => hyperlink.Id == id).ToList().ForEach(Remove);
        }

        public void Remove(IHyperlink hyperLink)
        {
            // Only link formatting is removed over the link's range; its text stays.
            var range = new Range(hyperLink.Start, hyperLink.Start + hyperLink.Length);
            this.Document.RemoveHyperlinkFormatting(range);
        }

        /// <summary>
        /// Static counterpart of the State setter's parsing. It uses a default colour factory
        /// because there is no layout, returns null for null or empty input, and falls back to
        /// plain text when a load fails or no format matches.
        /// </summary>
        private static IContent ContentFromText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            IContent content = null;

            if (DocumentStateHelper.IsRtf(text))
            {
                content = RtfConverter.RtfToContent(text, new DefaultColorFactory());
                if (content == null)
                    throw new ArgumentException("Could not load RTF", "rtf");
            }
            else if (DocumentStateHelper.IsDocument(text))
            {
                var document = Serializer.LoadDocument(text);
                if (document != null)
                    content = document.Content;
            }
            else if (DocumentStateHelper.IsContent(text))
            {
                content = Serializer.LoadContent(text);
            }

            return content ?? new StringContent(text);
        }

        public static string ExtractPlainText(string text)
        {
            var content = ContentFromText(text);
            // Null or empty input returns an empty string.
            return content?.Text ?? string.Empty;
        }

        public static bool AnyRightToLeftText(string text)
        {
            var content = ContentFromText(text);
            // True if any block flows right to left; false for empty input.
            return content?.Blocks?.Any(block => block.Style.FlowDirection == Enums.FlowDirection.RightToLeft) == true;
        }

        public static string ScaleTextExplicit(string text, float scaleFactor,
            ITextBaseFormat textBaseFormat)
        {
            var content = ContentFromText(text);
            // The theme is built from the base format's defaults, with a fixed 48 tab stop. A null
            // format leaves those values null. The content is styled under this theme before
            // scaling and is saved as a full document.
            var themeStyle = new BlockStyle
            {
                BaseSpanStyle = new SpanStyle
                {
                    FontSize = (float?)textBaseFormat?.DefaultFontSize
                },
                FirstLineMargin = (float?)textBaseFormat?.DefaultFirstLineMargin,
                LeadingMargin = (float?)textBaseFormat?.DefaultLeadingMargin,
                SpacingBefore = (float?)textBaseFormat?.DefaultSpacingBefore,
                SpacingAfter = (float?)textBaseFormat?.DefaultSpacingAfter,
                DefaultTabStop = 48f
            };

            var doc = new Xml.Document(new ScaledContent(new StyledUnderContent(content, themeStyle),scaleFactor, themeStyle));
            return Serializer.SaveDocument(doc);
        }

        public static string ScaleText(string text, float scaleFactor, IBlockStyle themeStyle)
        {
            // A minimal base style with a 48 tab stop, an empty span style and the theme's text
            // style factory sits under the content, while scaling uses the given theme.
            var basicStyle = new AppliedBlockStyle {
                DefaultTabStop = 48f,
                BaseSpanStyle = new SpanStyle(),
                TextStyleFactory = themeStyle?.TextStyleFactory
            };

            var content = ContentFromText(text);
            return Serializer.SaveDocument(new Xml.Document(new ScaledContent(new StyledUnderContent(content, basicStyle), scaleFactor, themeStyle)));
        }

        public static bool IsNumberedListItem(string formattedText)
        {
            var content = ContentFromText(formattedText);
            // Only the first block is checked; false for empty input.
            return content?.Blocks?.FirstOrDefault()?.Style?.IsNumberedList() == true;
        }

        public static string SetStart(string formattedText, int? start)
        {
            var content = ContentFromText(formattedText);
            if (content == null)
            {
                // With nothing to parse, the input is returned unchanged, or as empty text if it
                // was null.
                return formattedText ?? string.Empty;
            }
            
            foreach (var block in content.Blocks)
            {
                // The start is set on every block that has a list style. The result is saved as
                // content, not as a document, whatever the input format was.
                block?.Style?.ListStyle?.SetStart(start);
            }

            return Serializer.SaveContent(content);
        }

        public static int? GetStart(string formattedText)
        {
            var content = ContentFromText(formattedText);
            if (content == null)
                return null;

            // Reads only the first block's list start; null for empty input or when the block has
            // no list style.
            return content.Blocks.FirstOrDefault()?.Style?.ListStyle?.Start;
        }

        public static int? GetListLevel(string formattedText)
        {
            var content = ContentFromText(formattedText);
            if (content == null)
                return null;

            // Reads only the first block's indent level; null for empty input.
            return content.Blocks.FirstOrDefault()?.Style?.IndentLevel;
        }
    }
}
