/*
 * Converts markdown text, or an already parsed Markdig inline tree, into one WPF Span. BuildSpan
 * walks every leaf block and sends each Markdig inline to an append method. Emphasis and links
 * push a Span onto a style stack, and AddToCurrent writes into the innermost open span, or into
 * the top-level list when none is open. Literal text can be swapped, piece by piece, for inlines
 * from literal handlers, and HTML-like tags whose name matches an element handler become custom
 * inlines. The inline list and the style stack are shared instance state that each BuildSpan call
 * clears, so one instance builds one span at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Text.RegularExpressions;
using Markdig;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;

namespace Zaldaren.Wpf.Controls.MarkdownViewer {

    internal sealed class MarkdownRunBuilder {
        /// <summary>
        /// Matches a whole open tag from start to end: a name, zero or more name="value" attributes
        /// with double-quoted values, and an optional trailing slash captured as "self". For
        /// example `&lt;icon name="x"/&gt;` gives name icon and a successful self group.
        /// </summary>
        private static readonly Regex OpenTagRegex = new(
            "^<\\s*(?<name>[A-Za-z][A-Za-z0-9_\\-]*)(?<attrs>(?:\\s+[A-Za-z_][A-Za-z0-9_\\-]*\\s*=\\s*\"[^\"]*\")*)\\s*(?<self>/\\s*)?>$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>
        /// Matches a whole close tag such as `&lt;/icon&gt;`, allowing whitespace around the slash
        /// and the name.
        /// </summary>
        private static readonly Regex CloseTagRegex = new(
            "^<\\s*/\\s*(?<name>[A-Za-z][A-Za-z0-9_\\-]*)\\s*>$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>
        /// Top-level inlines that Build copies into the root span.
        /// </summary>
        private readonly List<System.Windows.Documents.Inline> inlines = new List<System.Windows.Documents.Inline>();
        /// <summary>
        /// Spans that are open for emphasis or links; AddToCurrent targets the top one.
        /// </summary>
        private readonly Stack<Span> styleStack = new Stack<Span>();

        /// <summary>
        /// Matched by TagName, ignoring case; null or empty turns custom elements off.
        /// </summary>
        public IReadOnlyList<IMarkdownInlineElementHandler> InlineElementHandlers { get; set; }
        /// <summary>
        /// Each handler proposes replacements inside literal text; null or empty disables them.
        /// </summary>
        public IReadOnlyList<IMarkdownLiteralInlineHandler> LiteralInlineHandlers { get; set; }

        /// <summary>
        /// Empty or null markdown returns an empty Span without parsing.
        /// </summary>
        public Span BuildSpan(string markdown) {
            if (string.IsNullOrEmpty(markdown)) {
                return new Span();
            }

            MarkdownDocument document = Markdig.Markdown.Parse(markdown, MarkdownRenderer.Pipeline);

            // Clearing here keeps output from an earlier call out of this one.
            this.inlines.Clear();
            this.styleStack.Clear();

            bool first = true;
            foreach (LeafBlock leaf in document.Descendants().OfType<LeafBlock>()) {
                // Blocks with parsed inlines take the inline path; otherwise their raw lines are
                // scanned for custom tags.
                bool hasInline = leaf.Inline?.FirstChild != null;
                string rawContent = hasInline ? null : leaf.Lines.ToString();

                // A block with neither inlines nor raw text is skipped, so it adds no separating
                // break.
                if (!hasInline && string.IsNullOrEmpty(rawContent)) {
                    continue;
                }

                // Breaks go only between kept blocks, so three paragraphs give two LineBreaks and
                // no leading break.
                if (!first) {
                    this.inlines.Add(new LineBreak());
                }
                first = false;

                if (hasInline) {
                    this.AppendInlines(leaf.Inline.FirstChild);
                }
                else {
                    this.AppendRawContentWithInlineTags(rawContent);
                }
            }

            return this.Build();
        }

        /// <summary>
        /// Renders inlines that were already parsed; a null or empty container yields an empty
        /// Span.
        /// </summary>
        public Span BuildSpan(ContainerInline container) {
            this.inlines.Clear();
            this.styleStack.Clear();

            if (container?.FirstChild != null) {
                this.AppendInlines(container.FirstChild);
            }

            return this.Build();
        }

        private void AppendInlines(Markdig.Syntax.Inlines.Inline inline) {
            // The loop moves on by AppendInline's return value rather than NextSibling, because
            // AppendHtml can consume siblings up to a closing tag.
            for (Markdig.Syntax.Inlines.Inline current = inline; current != null; current = this.AppendInline(current)) {
            }
        }

        /// <summary>
        /// Order matters: LinkInline and EmphasisInline are containers too, so they must be tested
        /// before the generic ContainerInline branch. Empty containers and unknown inline types add
        /// nothing.
        /// </summary>
        private Markdig.Syntax.Inlines.Inline AppendInline(Markdig.Syntax.Inlines.Inline inline) {
            if (inline is LiteralInline literal) {
                this.AppendLiteral(literal.Content.ToString());
                return inline.NextSibling;
            }

            if (inline is CodeInline code) {
                this.AppendCode(code.Content);
                return inline.NextSibling;
            }

            if (inline is LineBreakInline) {
                this.AddToCurrent(new LineBreak());
                return inline.NextSibling;
            }

            if (inline is HtmlEntityInline entity) {
                this.AppendLiteral(entity.Transcoded.ToString());
                return inline.NextSibling;
            }

            if (inline is HtmlInline html) {
                return this.AppendHtml(html);
            }

            if (inline is LinkInline link) {
                this.AppendLink(link);
                return inline.NextSibling;
            }

            if (inline is AutolinkInline autolink) {
                this.AppendAutolink(autolink);
                return inline.NextSibling;
            }

            if (inline is EmphasisInline emphasis) {
                this.AppendEmphasis(emphasis);
                return inline.NextSibling;
            }

            if (inline is ContainerInline container && container.FirstChild != null) {
                this.AppendInlines(container.FirstChild);
                return inline.NextSibling;
            }

            return inline.NextSibling;
        }

        /// <summary>
        /// An open tag with a handler is self-closing and emits at once, or else siblings are
        /// scanned for the first close tag of the same name. The plain text between them becomes
        /// the content, and the sibling after the close tag is returned so that content is not
        /// rendered again. For example `&lt;kbd&gt;Ctrl&lt;/kbd&gt;` gives content "Ctrl". With no
        /// handler, no close tag, or a tag that is not an open tag, the raw tag is written as
        /// literal text and only that one inline is consumed.
        /// </summary>
        private Markdig.Syntax.Inlines.Inline AppendHtml(HtmlInline html) {
            string tag = html.Tag;

            if (TryParseOpenTag(tag, out string tagName, out Dictionary<string, string> attributes, out bool selfClosing)) {
                IMarkdownInlineElementHandler inlineHandler = this.FindInlineElementHandler(tagName);
                if (inlineHandler != null) {
                    if (selfClosing) {
                        this.AddInlineElement(
                            inlineHandler,
                            new MarkdownInlineElementMatch(tagName, attributes, string.Empty));
                        return html.NextSibling;
                    }

                    System.Text.StringBuilder contentBuilder = new System.Text.StringBuilder();
                    for (Markdig.Syntax.Inlines.Inline current = html.NextSibling; current != null; current = current.NextSibling) {
                        // The first close tag with a matching name ends the content, so nested
                        // tags of the same name are not paired.
                        if (current is HtmlInline innerHtml &&
                            TryParseCloseTag(innerHtml.Tag, out string closeTagName) &&
                            string.Equals(closeTagName, tagName, System.StringComparison.OrdinalIgnoreCase)) {
                            this.AddInlineElement(
                                inlineHandler,
                                new MarkdownInlineElementMatch(tagName, attributes, contentBuilder.ToString()));
                            return innerHtml.NextSibling;
                        }

                        contentBuilder.Append(GetInlinePlainText(current));
                    }
                }
            }

            this.AppendLiteral(tag);
            return html.NextSibling;
        }

        /// <summary>
        /// Returns the first handler whose TagName matches, ignoring case; later handlers with the
        /// same name are never used.
        /// </summary>
        private IMarkdownInlineElementHandler FindInlineElementHandler(string tagName) {
            IReadOnlyList<IMarkdownInlineElementHandler> handlers = this.InlineElementHandlers;
            if (handlers == null || handlers.Count == 0) {
                return null;
            }

            return System.Linq.Enumerable.FirstOrDefault(
                this.InlineElementHandlers,
                handler => string.Equals(handler.TagName, tagName, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// For * or _, a count of 2 or more adds bold and an odd count adds italic: 1 is italic, 2
        /// bold, 3 bold italic. For ~, any count gives strikethrough. Any other delimiter gives an
        /// unstyled span. Children are added into the span through the style stack.
        /// </summary>
        private void AppendEmphasis(EmphasisInline emphasis) {
            Span span = new Span();

            if (emphasis.DelimiterChar is '*' or '_') {
                if (emphasis.DelimiterCount >= 2) {
                    span.FontWeight = FontWeights.Bold;
                }

                if (emphasis.DelimiterCount % 2 == 1) {
                    span.FontStyle = FontStyles.Italic;
                }
            }
            else if (emphasis.DelimiterChar == '~') {
                span.TextDecorations = System.Windows.TextDecorations.Strikethrough;
            }

            this.PushStyle(span);
            if (emphasis.FirstChild != null) {
                this.AppendInlines(emphasis.FirstChild);
            }
            this.PopStyle();
        }

        /// <summary>
        /// The link's child inlines become the hyperlink's content, so styled link text keeps its
        /// styling.
        /// </summary>
        private void AppendLink(LinkInline link) {
            this.PushStyle(this.CreateNavigableHyperlink(link.Url));
            if (link.FirstChild != null) {
                this.AppendInlines(link.FirstChild);
            }
            this.PopStyle();
        }

        private void AppendAutolink(AutolinkInline autolink) {
            string navigationUrl = autolink.IsEmail ? "mailto:" + autolink.Url : autolink.Url;
            this.PushStyle(this.CreateNavigableHyperlink(navigationUrl));
            this.AppendLiteral(autolink.Url);
            this.PopStyle();
        }

        /// <summary>
        /// The hyperlink brush is applied in every case. NavigateUri, the tooltip and navigation
        /// are set only when the URL parses as absolute, so a relative URL such as "docs/page"
        /// gives hyperlink-coloured text that does not navigate.
        /// </summary>
        private Hyperlink CreateNavigableHyperlink(string url) {
            Hyperlink hyperlink = new Hyperlink {
                Foreground = MarkdownViewer.HyperlinkBrush
            };

            if (TryCreateLinkUri(url, out System.Uri uri)) {
                hyperlink.NavigateUri = uri;
                HyperlinkWebToolTip.ApplyIfHttpOrHttps(hyperlink);
                MarkdownViewer.AttachHyperlinkNavigation(hyperlink);
            }

            return hyperlink;
        }

        /// <summary>
        /// Code text skips the literal handlers, so replacements never apply inside code spans.
        /// </summary>
        private void AppendCode(string content) {
            this.AddToCurrent(new Run(content) {
                FontFamily = StorylineFonts.CodeEditorFontFamily,
                Background = Brushes.LightGray
            });
        }

        /// <summary>
        /// Splits raw block text around matches of the shared element pattern. Text between matches
        /// is parsed as markdown, matches with a handler become elements, and matches without one
        /// are kept as literal text. The content group is optional, so a match without it passes
        /// empty content.
        /// </summary>
        private void AppendRawContentWithInlineTags(string text) {
            if (string.IsNullOrEmpty(text)) {
                return;
            }

            int currentIndex = 0;
            foreach (Match match in MarkdownInlineElementPatterns.InlineElementRegex.Matches(text)) {
                if (match.Index > currentIndex) {
                    string markdown = text.Substring(currentIndex, match.Index - currentIndex);
                    this.AppendMarkdownFragment(markdown);
                }

                string tagName = match.Groups["name"].Value;
                IMarkdownInlineElementHandler inlineHandler = this.FindInlineElementHandler(tagName);
                if (inlineHandler != null) {
                    Dictionary<string, string> attributes = MarkdownCustomElementParser.ParseAttributes(
                        match.Groups["attrs"].Value);
                    string content = match.Groups["content"].Success
                        ? match.Groups["content"].Value
                        : string.Empty;
                    this.AddInlineElement(
                        inlineHandler,
                        new MarkdownInlineElementMatch(tagName, attributes, content));
                }
                else {
                    this.AppendLiteral(match.Value);
                }

                currentIndex = match.Index + match.Length;
            }

            if (currentIndex < text.Length) {
                this.AppendMarkdownFragment(text.Substring(currentIndex));
            }
        }

        /// <summary>
        /// Parsing trims the fragment, so the surrounding whitespace is written back as literal
        /// runs. For example "  **a** " gives "  ", a bold "a", then " ". For a whitespace-only
        /// fragment the leading count covers all of it, and the trailing step is skipped so the
        /// spaces are not doubled.
        /// </summary>
        private void AppendMarkdownFragment(string fragment) {
            if (string.IsNullOrEmpty(fragment)) {
                return;
            }

            string trimmed = fragment.Trim();
            int preservedWhitespaceCount = fragment.Length - fragment.TrimStart().Length;
            if (preservedWhitespaceCount > 0) {
                this.AppendLiteral(fragment.Substring(0, preservedWhitespaceCount));
            }

            if (trimmed.Length > 0) {
                this.AppendTrimmedMarkdownFragment(trimmed);
            }

            int trailingWhitespaceCount = fragment.Length - fragment.TrimEnd().Length;
            if (trimmed.Length > 0 && trailingWhitespaceCount > 0) {
                this.AppendLiteral(fragment.Substring(fragment.Length - trailingWhitespaceCount));
            }
        }

        /// <summary>
        /// Inlines are spliced in only when the fragment parses to exactly one paragraph. Anything
        /// else, such as "# x" parsing as a heading, is appended as its literal trimmed text.
        /// </summary>
        private void AppendTrimmedMarkdownFragment(string trimmed) {
            MarkdownDocument nested = Markdig.Markdown.Parse(trimmed, MarkdownRenderer.Pipeline);
            if (nested.Count == 1 && nested[0] is ParagraphBlock paragraph && paragraph.Inline?.FirstChild != null) {
                this.AppendInlines(paragraph.Inline.FirstChild);
                return;
            }

            this.AppendLiteral(trimmed);
        }

        /// <summary>
        /// Text is cut around the accepted replacements, and the gaps become plain Runs. For
        /// example "ab:)cd" with a replacement at index 2, length 2 gives Run "ab", the
        /// replacement's inlines, then Run "cd".
        /// </summary>
        private void AppendLiteral(string text) {
            if (string.IsNullOrEmpty(text)) {
                return;
            }

            List<MarkdownLiteralReplacement> replacements = this.CollectLiteralReplacements(text);
            if (replacements.Count == 0) {
                this.AddToCurrent(new Run(text));
                return;
            }

            int currentIndex = 0;
            foreach (MarkdownLiteralReplacement replacement in replacements) {
                if (replacement.Index > currentIndex) {
                    this.AddToCurrent(new Run(text.Substring(currentIndex, replacement.Index - currentIndex)));
                }

                foreach (System.Windows.Documents.Inline inline in replacement.Inlines) {
                    this.AddToCurrent(inline);
                }

                currentIndex = replacement.Index + replacement.Length;
            }

            if (currentIndex < text.Length) {
                this.AddToCurrent(new Run(text.Substring(currentIndex)));
            }
        }

        /// <summary>
        /// Gathers replacements from every handler, treating a null result as none and dropping
        /// zero-length or negative-index entries. It then sorts by index with longer ones first at
        /// the same index, and greedily keeps those that start at or after the end of the last kept
        /// one. For example (0,5), (0,3) and (4,2) keep only (0,5), since 0 and 4 both fall before
        /// 5.
        /// </summary>
        private List<MarkdownLiteralReplacement> CollectLiteralReplacements(string text) {
            IReadOnlyList<IMarkdownLiteralInlineHandler> handlers = this.LiteralInlineHandlers;
            if (handlers == null || handlers.Count == 0) {
                return new List<MarkdownLiteralReplacement>();
            }

            List<MarkdownLiteralReplacement> all = this.LiteralInlineHandlers
                .SelectMany(handler => handler.FindReplacements(text) ?? System.Array.Empty<MarkdownLiteralReplacement>())
                .Where(replacement => replacement.Length > 0 && replacement.Index >= 0)
                .OrderBy(replacement => replacement.Index)
                .ThenByDescending(replacement => replacement.Length)
                .ToList();

            List<MarkdownLiteralReplacement> filtered = new List<MarkdownLiteralReplacement>(all.Count);
            int currentIndex = 0;

            foreach (MarkdownLiteralReplacement replacement in all) {
                if (replacement.Index < currentIndex) {
                    continue;
                }

                filtered.Add(replacement);
                currentIndex = replacement.Index + replacement.Length;
            }

            return filtered;
        }

        /// <summary>
        /// When the handler returns null, the match content is added as a plain Run, so an empty
        /// self-closing tag leaves nothing. InlineUIContainers are centered on the text baseline,
        /// and a zero-width space Run is added after every element that is created.
        /// </summary>
        private void AddInlineElement(IMarkdownInlineElementHandler handler, MarkdownInlineElementMatch match) {
            System.Windows.Documents.Inline element = handler.CreateInline(match);
            if (element == null) {
                if (!string.IsNullOrEmpty(match.Content)) {
                    this.AddToCurrent(new Run(match.Content));
                }
                return;
            }

            if (element is InlineUIContainer container) {
                container.BaselineAlignment = BaselineAlignment.Center;
            }

            this.AddToCurrent(element);
            this.AddToCurrent(new Run("\u200B"));
        }

        private void PushStyle(Span span) {
            this.styleStack.Push(span);
        }

        /// <summary>
        /// Pop then AddToCurrent attaches the finished span to the new top, either its parent span
        /// or the root list, keeping nesting in push order. A span with no children is dropped, so
        /// an empty link or emphasis leaves nothing behind.
        /// </summary>
        private void PopStyle() {
            Span popped = this.styleStack.Pop();
            if (popped.Inlines.Count == 0) {
                return;
            }

            this.AddToCurrent(popped);
        }

        /// <summary>
        /// Inlines go into the innermost open span, or into the top-level list when no style is
        /// open.
        /// </summary>
        private void AddToCurrent(System.Windows.Documents.Inline inline) {
            if (this.styleStack.Count > 0) {
                this.styleStack.Peek().Inlines.Add(inline);
            }
            else {
                this.inlines.Add(inline);
            }
        }

        /// <summary>
        /// Copies the collected top-level inlines into a fresh root Span.
        /// </summary>
        private Span Build() {
            Span root = new Span();
            foreach (System.Windows.Documents.Inline inline in this.inlines) {
                root.Inlines.Add(inline);
            }

            return root;
        }

        /// <summary>
        /// Only absolute URIs are accepted; null or empty input returns false with uri left null.
        /// </summary>
        private static bool TryCreateLinkUri(string url, out System.Uri uri) {
            uri = null;
            return !string.IsNullOrEmpty(url) && System.Uri.TryCreate(url, System.UriKind.Absolute, out uri);
        }

        /// <summary>
        /// Attributes come from the attrs group through the shared attribute parser. Close tags
        /// fail here because a letter must follow the opening bracket and any whitespace.
        /// </summary>
        private static bool TryParseOpenTag(string tag, out string name, out Dictionary<string, string> attributes, out bool selfClosing) {
            name = null;
            attributes = null;
            selfClosing = false;

            Match match = OpenTagRegex.Match(tag);
            if (!match.Success) {
                return false;
            }

            name = match.Groups["name"].Value;
            selfClosing = match.Groups["self"].Success;
            attributes = MarkdownCustomElementParser.ParseAttributes(match.Groups["attrs"].Value);
            return true;
        }

        /// <summary>
        /// Null is matched as an empty string and so simply fails.
        /// </summary>
        private static bool TryParseCloseTag(string tag, out string name) {
            name = null;
            Match match = CloseTagRegex.Match(tag ?? string.Empty);
            if (!match.Success) {
                return false;
            }

            name = match.Groups["name"].Value;
            return true;
        }

        /// <summary>
        /// Flattens an inline to the text used as element content. Containers such as emphasis or
        /// links contribute only their children's text, so delimiters and URLs are lost. HTML tags
        /// keep their raw text, and other inline types give an empty string.
        /// </summary>
        private static string GetInlinePlainText(Markdig.Syntax.Inlines.Inline inline) {
            return inline switch {
                LiteralInline literal => literal.Content.ToString(),
                CodeInline code => code.Content,
                HtmlInline html => html.Tag,
                HtmlEntityInline entity => entity.Transcoded.ToString(),
                LineBreakInline => "\n",
                AutolinkInline autolink => autolink.Url,
                ContainerInline container => string.Concat(EnumerateSiblings(container.FirstChild)
                    .Select(GetInlinePlainText)),
                _ => string.Empty
            };
        }

        /// <summary>
        /// Lazily yields an inline and each of its following siblings until the chain ends.
        /// </summary>
        internal static IEnumerable<Markdig.Syntax.Inlines.Inline> EnumerateSiblings(Markdig.Syntax.Inlines.Inline start) {
            for (Markdig.Syntax.Inlines.Inline current = start; current != null; current = current.NextSibling) {
                yield return current;
            }
        }

    }
}
