/*
 * Wraps an editor and its layout as a scriptable text document. Every whole-document load passes
 * through SetDocument, which clears the content, resets style and theme, inserts the new content
 * at the current scale and empties the undo stack. State accepts RTF, serialized document or
 * content markup, or plain text, and saves at unit scale by dividing out Scale. Hyperlinks are not
 * stored as objects: they are link ids in span styles, found by merging adjacent spans with the
 * same id and removed by restyling their range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Text.Xml;
using Range = Zaldaren.Text.Range;

namespace Zaldaren.Text.Model
{
    public class TextDocument : ITextDocument, IHyperlinks
    {
        public const string PrefixRtf = @"{\rtf";
        public const string PrefixDocument = @"<Document";
        private const string PrefixContent = @"<Content";
        private readonly IEditor editor;
        private readonly ILayout layout;
        /// <summary>
        /// Current content scale; while the Scale setter reloads the document, this field briefly
        /// holds a ratio.
        /// </summary>
        private float scale = 1;

        public TextDocument(IEditor editor, ILayout layout)
        {
            this.editor = editor;
            this.layout = layout;
        }

        private IWritableDocument Document
        {
            get { return this.editor.Document; }
        }

        private IContent Content
        {
            get { return this.Document.Content; }
        }

        /// <summary>
        /// themeScale only picks the theme wrapper; the inserted content is always scaled by the
        /// Scale property, which is why the Scale setter passes the new value here separately.
        /// </summary>
        private void SetDocument(IContent content, float? themeScale = null)
        {
            var theme = themeScale ?? this.scale;
            // The caret is reset to the start before the delete, so it never points past the end
            // of the emptied content.
            this.editor.SetCaret(new Caret(0, 0));
            this.Document.Delete(new Range(0, this.Content.Length));
            this.Document.ResetStyle(new Range(0, 0));
            // At scale 1 the editor's theme style is applied unchanged; otherwise the document gets
            // a scaled wrapper of it, and the editor's own theme style is left as it is.
            if (theme == 1.0)
                this.Document.SetThemeStyle(this.editor.ThemeStyle);
            else
                this.Document.SetThemeStyle(new ScaledDynamicBlockStyle(this.editor.ThemeStyle, theme));
            this.Document.Insert(new InsertionPoint(), new ScaledContent(content, this.Scale));
            // The undo history is cleared, so a load or rescale cannot be undone back into the
            // previous document.
            this.Document.ChangeStack.Clear();
        }

        private ITextRange GetRange(Range range)
        {
            return new TextRange(this.editor, this.layout, range);
        }

        public string Text
        {
            get { return this.Content.Text; }
            set { this.SetDocument(new StringContent(value)); }
        }

        public string ScaledState
        {
            get { return Serializer.SaveDocument(this.Document); }
        }

        public string State
        {
            // The live document holds scaled sizes; wrapping it at 1/Scale saves unit-scale sizes,
            // so at Scale 2 a 24pt run is saved as 12pt.
            get { return Serializer.SaveDocument(new ScaledDocument(this.Document, 1.0f / this.Scale)); }
            set
            {
                // Null and empty both clear the document to empty plain text.
                if (string.IsNullOrEmpty(value))
                {
                    this.Text = string.Empty;
                    return;
                }

                IContent content;

                // Only the RTF prefix is matched case-insensitively, and only RTF throws when
                // conversion yields null.
                if (value.StartsWith(PrefixRtf, StringComparison.OrdinalIgnoreCase))
                {
                    content = RtfConverter.RtfToContent(value, this.layout.ColorFactory, null, false);
                    if (content == null)
                        throw new ArgumentException("Could not load RTF", "value");
                    this.SetDocument(content);
                    return;
                }

                content = null;
                if (value.StartsWith(PrefixDocument, StringComparison.InvariantCulture))
                {
                    var loaded = Serializer.LoadDocument(value);
                    if (loaded != null)
                        content = loaded.Content;
                }
                else if (value.StartsWith(PrefixContent, StringComparison.InvariantCulture))
                    content = Serializer.LoadContent(value);

                // Markup that fails to load, or text with no known prefix, is inserted as literal
                // plain text rather than rejected.
                if (content == null)
                    this.SetDocument(new StringContent(value));
                else
                    this.SetDocument(content);
            }
        }

        public float Scale
        {
            get { return this.scale; }
            set
            {
                // Returning early on an unchanged value avoids a reload that would clear the undo
                // stack.
                if (this.scale == value)
                    return;
                // During the reload the field temporarily holds the ratio, so going from 2 to 3
                // rescales the existing content by 1.5 instead of 3; the theme takes the new scale.
                this.scale = value / this.scale;
                // The current content is copied into a new StringContent and reinserted, scaled by
                // the ratio now in the field.
                this.SetDocument(new StringContent(this.Document.Content), value);
                this.scale = value;
            }
        }

        public ITextRange Selection
        {
            get { return new TextSelectionRange(this.editor, this.layout, this.editor.FormattingRange()); }
        }

        public IHyperlinks Hyperlinks
        {
            get { return this; }
        }

        public string FlattenedState
        {
            get
            {
                var flattened = new FlattenedStringContent(this.Document.Content, editor.ThemeStyle,
                    editor.FontCache, editor.ColorFactory);
                // Theme-dependent styles are resolved into concrete values before saving, so the
                // output does not rely on the editor's theme.
                return Serializer.SaveDocument(new ScaledDocument(new Document(flattened), 1.0f / this.Scale));
            }
        }

        public ITextRange InsertText(int charIndex, string text)
        {
            // Inserted text takes the style that the content reports as natural to inherit at that
            // index; the returned range covers exactly the new characters.
            this.Document.Insert(new InsertionPoint(charIndex, this.Content.NaturalInsertionStyleInhertance(charIndex)), new StringContent(text));
            return this.GetRange(new Range(charIndex, charIndex + text.Length));
        }

        public ITextRange AppendText(string text)
        {
            return this.InsertText(this.Content.Length, text);
        }

        public ITextRange ReplaceText(string text)
        {
            // Replaces the text between the begin and end carets; the returned range starts at the
            // begin caret index read after the replacement and spans the new text's length.
            this.GetRange(this.editor.BeginCaret.EditIndex, this.editor.EndCaret.EditIndex).Text = text;
            return this.GetRange(this.editor.BeginCaret.EditIndex, this.editor.BeginCaret.EditIndex + text.Length);
        }

        public void Paste(PasteFormatting pasteFormatting)
        {
            // Selecting everything first makes a paste replace the whole document.
            this.editor.SelectAll();
            this.editor.Paste(pasteFormatting);
        }

        public ITextRange GetRange(int start, int end)
        {
            return this.GetRange(new Range(start, end));
        }

        public void ScaleParagraphMetrics(float paragraphScale)
        {
            // The block ranges are collected into a list first, so the loop applies styles over a
            // fixed set instead of a live enumeration of the content it changes.
            var ranges = this.Document.Content.Blocks.WithRanges(false).ToList();

            foreach (var item in ranges)
                this.Document.Apply(item.Key,
                    BlockStyles.Scaled(item.Value.Style, paragraphScale,
                        ScaleStyle.Block), RangeExpansion.None);
        }

        IEnumerable<IHyperlink> IHyperlinks.Hyperlinks
        {
            get
            {
                // Adjacent spans with the same link id merge into one hyperlink. For spans 0-5 id
                // A, 5-8 id A, 8-10 id B, the first two combine to 0-8, which is yielded when B
                // appears, and 8-10 is yielded after the loop.
                Guid linkId = Guid.Empty;
                var linkRange = Range.None;
                var lastRange = linkRange;
                foreach (var kvp in this.Document.Content.EffectiveSpanStylesWithRanges(new SpanStyle { LinkId = Guid.Empty }))
                {
                    var range = kvp.Key;
                    var style = kvp.Value;
                    // Spans whose LinkId is null are skipped and do not end the current run.
                    if (style.LinkId == null)
                        continue;
                    if (style.LinkId == linkId || (linkId == Guid.Empty && linkRange == Range.None))
                    {
                        linkId = style.LinkId.Value;
                        linkRange = linkRange == Range.None ? range : linkRange.Include(range);
                        continue;
                    }
                    // A run with the empty id is plain text, so it ends silently without yielding.
                    if (linkId != Guid.Empty)
                    {
                        lastRange = linkRange;
                        yield return
                            new Hyperlink(this.GetRange(linkRange));
                    }
                    linkId = style.LinkId.Value;
                    linkRange = range;
                }
                // The pending run is yielded only if it has a real id and its range differs from
                // the one just yielded.
                if (linkId == Guid.Empty || linkRange == lastRange)
                    yield break;
                yield return
                            new Hyperlink(this.GetRange(linkRange));
            }
        }

        IHyperlink IHyperlinks.Add(Guid id, string text, int start, int length)
        {
            // The range start..start+length is replaced by text, then the link style covers the
            // new text's length: start 4, length 3, text "docs" replaces 4-7 and styles 4-8.
            var range = this.GetRange(start, start + length);
            range.Text = text;
            this.Document.Apply(new Range(start, start + text.Length), new SpanStyle
            {
                LinkId = id,
                LinkColor = new TextColor(ThemeColorType.Hyperlink),
                FontIsUnderline = true
            });
            return new Hyperlink(this.GetRange(start, start + text.Length));
        }

        void IHyperlinks.Remove(Guid id)
        {
            // The matches are copied to a list before removal, because each removal restyles the
            // spans this enumeration reads.
            var hyperLink = this.Hyperlinks.Hyperlinks.Where(hyperlink => hyperlink.Id == id);
            hyperLink.ToList().ForEach(this.Remove);
        }

        public void Remove(IHyperlink hyperLink)
        {
            // Setting the empty id and dropping the underline unlinks the range; LinkColor is left
            // as it was.
            this.Document.Apply(new Range(hyperLink.Start, hyperLink.Start + hyperLink.Length), new SpanStyle { LinkId = Guid.Empty, FontIsUnderline = false });
        }
    }
}
