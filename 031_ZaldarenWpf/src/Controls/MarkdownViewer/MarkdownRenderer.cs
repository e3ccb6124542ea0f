/*
 * Turns a parsed Markdig document into a lazily produced sequence of WPF elements. Consecutive
 * flowing blocks (headings, paragraphs, lists, tables, other leaf blocks and unmatched HTML)
 * collect in one FlowDocument. That document is wrapped in a viewer and yielded whenever a
 * standalone block interrupts it (code, quote, rule or a custom block element), and once more at
 * the end. Inline content goes through a fresh MarkdownRunBuilder carrying the current handler
 * lists. The table and list builders get delegates back into this renderer, so nested content
 * renders the same way as top-level content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Zaldaren.Wpf.Controls.Markdown;
using Markdig;
using Markdig.Extensions.EmphasisExtras;
using Markdig.Extensions.Tables;
using Markdig.Syntax;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

internal class MarkdownRenderer
{
    /// <summary>
    /// Built once in the constructor and reused for every Render call, including tables nested
    /// inside lists and quotes.
    /// </summary>
    private readonly MarkdownTableBuilder tableBuilder;
    private readonly MarkdownListBuilder listBuilder;

    /// <summary>
    /// The Table cases below only see Table blocks if the parse was made with the table extensions
    /// enabled here.
    /// </summary>
    internal static readonly MarkdownPipeline Pipeline = new MarkdownPipelineBuilder()
        .UseEmphasisExtras(EmphasisExtraOptions.Strikethrough)
        .UsePipeTables()
        .UseGridTables()
        .UseAutoLinks()
        .Build();

    /// <summary>
    /// Base size for each new FlowDocument, and the fallback heading size for levels outside 1–6;
    /// it is read at creation time, so changing it affects only documents built afterwards.
    /// </summary>
    public double FontSize { get; set; } = 14;

    public string FontName { get; set; } = MarkdownTextDefaults.FontName;

    /// <summary>
    /// The table builder must exist before the list builder, because the list builder takes
    /// tableBuilder.Create as its table delegate.
    /// </summary>
    public MarkdownRenderer()
    {
        tableBuilder = new MarkdownTableBuilder(RenderInlines, CreateRunBuilder);
        listBuilder = new MarkdownListBuilder(
            RenderInlines,
            CreateCodeBlockContainer,
            CreateQuote,
            tableBuilder.Create,
            AddRawSourceBlock);
    }

    /// <summary>
    /// Forwards straight to the list builder; this renderer keeps no copy of the value.
    /// </summary>
    public bool CompactLists
    {
        get => listBuilder.CompactLists;
        set => listBuilder.CompactLists = value;
    }

    /// <summary>
    /// These lists may be null; they are copied into each run builder when it is created, so later
    /// reassignment takes effect on the next render.
    /// </summary>
    public IReadOnlyList<IMarkdownInlineElementHandler> InlineElementHandlers { get; set; }

    public IReadOnlyList<IMarkdownLiteralInlineHandler> LiteralInlineHandlers { get; set; }

    /// <summary>
    /// A null or empty list turns off custom block elements entirely, and paragraphs and HTML
    /// blocks then render normally.
    /// </summary>
    public IReadOnlyList<IMarkdownBlockElementHandler> BlockElementHandlers { get; set; }

    /// <summary>
    /// This is an iterator, so nothing is built until the result is enumerated, and enumerating it
    /// again rebuilds every element. A null or empty document yields nothing.
    /// </summary>
    public IEnumerable<UIElement> Render(MarkdownDocument document, string source)
    {
        if (document == null || document.Count == 0)
        {
            yield break;
        }

        // Stays null until a flowing block needs it, and is reset to null by each flush.
        FlowDocument flowDocument = null;

        foreach (var block in document)
        {
            switch (block)
            {
                // This case must stay above the CodeBlock case, because FencedCodeBlock is a
                // CodeBlock and would otherwise lose its info string. Flushing first keeps the
                // yielded elements in source order.
                case FencedCodeBlock fenced:
                    if (FlushFlow(ref flowDocument) is { } flushedFence)
                    {
                        yield return flushedFence;
                    }

                    yield return CreateCodeBlock(fenced);
                    break;

                case CodeBlock code:
                    if (FlushFlow(ref flowDocument) is { } flushedCode)
                    {
                        yield return flushedCode;
                    }

                    yield return CreateCodeBlock(code, null);
                    break;

                case QuoteBlock quote:
                    if (FlushFlow(ref flowDocument) is { } flushedQuote)
                    {
                        yield return flushedQuote;
                    }

                    yield return CreateQuote(quote, source);
                    break;

                case ThematicBreakBlock:
                    if (FlushFlow(ref flowDocument) is { } flushedRule)
                    {
                        yield return flushedRule;
                    }

                    yield return CreateHorizontalRule();
                    break;

                // A matched custom element splits the flow even when its handler returns null; in
                // that case the block itself produces nothing. Unmatched HTML is shown as its raw
                // source text.
                case HtmlBlock htmlBlock:
                    if (TryCreateBlockElement(htmlBlock.Lines.ToString(), out var htmlElement))
                    {
                        if (FlushFlow(ref flowDocument) is { } flushedHtml)
                        {
                            yield return flushedHtml;
                        }

                        if (htmlElement != null)
                        {
                            yield return htmlElement;
                        }

                        break;
                    }

                    EnsureFlow(ref flowDocument);
                    AddRawSourceParagraph(flowDocument, source, htmlBlock.Span);
                    break;

                case HeadingBlock heading:
                    EnsureFlow(ref flowDocument);
                    flowDocument.Blocks.Add(CreateHeadingParagraph(heading));
                    break;

                case ParagraphBlock paragraph:
                    // The match runs against the paragraph's exact source slice, not its processed
                    // lines.
                    if (TryCreateBlockElement(Slice(source, paragraph.Span), out var paragraphElement))
                    {
                        if (FlushFlow(ref flowDocument) is { } flushedParagraph)
                        {
                            yield return flushedParagraph;
                        }

                        if (paragraphElement != null)
                        {
                            yield return paragraphElement;
                        }

                        break;
                    }

                    EnsureFlow(ref flowDocument);
                    AddParagraph(flowDocument, paragraph);
                    break;

                case ListBlock list:
                    EnsureFlow(ref flowDocument);
                    flowDocument.Blocks.Add(listBuilder.Create(list, source));
                    break;

                case Markdig.Extensions.Tables.Table table:
                    EnsureFlow(ref flowDocument);
                    flowDocument.Blocks.Add(tableBuilder.Create(table, source));
                    break;

                // This is the catch-all for leaf types not matched above. Container blocks with no
                // case here fall through the switch and produce no output.
                case LeafBlock leaf:
                    EnsureFlow(ref flowDocument);
                    AddLeafParagraph(flowDocument, leaf);
                    break;
            }
        }

        // Emits whatever flowing content is left after the last standalone block.
        if (FlushFlow(ref flowDocument) is { } remaining)
        {
            yield return remaining;
        }
    }

    /// <summary>
    /// Returns true whenever a handler matches the tag, even if the handler's element is null.
    /// Callers treat that as "consumed, nothing to show".
    /// </summary>
    private bool TryCreateBlockElement(string text, out UIElement element)
    {
        element = null;

        if (BlockElementHandlers is not { Count: > 0 } ||
            !MarkdownCustomElementParser.TryMatchWholeText(text, out var tagName, out var attributes, out var innerText))
        {
            return false;
        }

        var handler = FindBlockElementHandler(tagName);
        if (handler == null)
        {
            return false;
        }

        element = handler.CreateElement(new MarkdownBlockElementMatch(tagName, attributes, innerText));
        return true;
    }

    /// <summary>
    /// The first handler whose TagName matches, ignoring case, wins; later handlers with the same
    /// tag are never used.
    /// </summary>
    private IMarkdownBlockElementHandler FindBlockElementHandler(string tagName)
    {
        if (BlockElementHandlers is not { Count: > 0 })
        {
            return null;
        }

        return BlockElementHandlers.FirstOrDefault(handler =>
            string.Equals(handler.TagName, tagName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Always clears the reference, so the next flowing block starts a new document. An empty
    /// document is discarded instead of being wrapped in an empty viewer.
    /// </summary>
    private static FlowDocumentScrollViewer FlushFlow(ref FlowDocument flowDocument)
    {
        if (flowDocument == null || flowDocument.Blocks.Count == 0)
        {
            flowDocument = null;
            return null;
        }

        var element = MarkdownFlowLayout.CreateViewer(flowDocument);
        flowDocument = null;
        return element;
    }

    private void EnsureFlow(ref FlowDocument flowDocument)
    {
        flowDocument ??= CreateFlowDocument();
    }

    private static MarkdownCodeBlock CreateCodeBlock(FencedCodeBlock fenced)
    {
        return CreateCodeBlock(fenced, fenced.Info);
    }

    /// <summary>
    /// A plain indented CodeBlock reaches here with a null language.
    /// </summary>
    private static MarkdownCodeBlock CreateCodeBlock(CodeBlock code, string language)
    {
        var control = new MarkdownCodeBlock
        {
            Code = code.Lines.ToString(),
            SyntaxLanguage = language
        };
        control.ScrollToEnd();
        return control;
    }

    /// <summary>
    /// Used for code inside quotes and lists, where it must be a Block in a FlowDocument instead of
    /// a standalone element.
    /// </summary>
    private static BlockUIContainer CreateCodeBlockContainer(CodeBlock code)
    {
        return new BlockUIContainer(code is FencedCodeBlock fenced ? CreateCodeBlock(fenced) : CreateCodeBlock(code, null));
    }

    /// <summary>
    /// The quote gets its own FlowDocument and viewer, framed by a 2-pixel left border. Nested
    /// quotes recurse, and blocks of any unhandled type are shown as their raw source.
    /// </summary>
    private Border CreateQuote(QuoteBlock quote, string source)
    {
        var document = CreateFlowDocument();
        foreach (var block in quote)
        {
            switch (block)
            {
                case ParagraphBlock paragraph:
                    AddParagraph(document, paragraph);
                    break;

                case ListBlock list:
                    document.Blocks.Add(listBuilder.Create(list, source));
                    break;

                // This case also covers fenced blocks; CreateCodeBlockContainer keeps their
                // language.
                case CodeBlock code:
                    document.Blocks.Add(CreateCodeBlockContainer(code));
                    break;

                case Markdig.Extensions.Tables.Table table:
                    document.Blocks.Add(tableBuilder.Create(table, source));
                    break;

                case QuoteBlock nested:
                    document.Blocks.Add(new BlockUIContainer(CreateQuote(nested, source)));
                    break;

                case LeafBlock leaf:
                    AddLeafParagraph(document, leaf);
                    break;

                default:
                    AddRawSourceParagraph(document, source, block.Span);
                    break;
            }
        }

        return new Border
        {
            BorderThickness = new Thickness(2, 0, 0, 0),
            BorderBrush = Brushes.Gray,
            Padding = new Thickness(8, 0, 0, 0),
            Margin = new Thickness(0, 4, 0, 4),
            Child = MarkdownFlowLayout.CreateViewer(document)
        };
    }

    /// <summary>
    /// Only the bottom edge has thickness, so the rule is a 1-pixel line with 8 pixels of space
    /// above and below.
    /// </summary>
    private static Border CreateHorizontalRule()
    {
        return new Border
        {
            BorderThickness = new Thickness(0, 0, 0, 1),
            BorderBrush = new SolidColorBrush(Color.FromRgb(224, 224, 224)),
            Margin = new Thickness(0, 8, 0, 8)
        };
    }

    /// <summary>
    /// For example, a level-2 heading is 24 regardless of FontSize; only levels outside 1–6 follow
    /// FontSize.
    /// </summary>
    private Paragraph CreateHeadingParagraph(HeadingBlock heading)
    {
        var paragraph = new Paragraph(RenderInlines(heading))
        {
            Margin = new Thickness(0, 0, 0, 4),
            FontWeight = FontWeights.SemiBold,
            FontSize = heading.Level switch
            {
                1 => 32,
                2 => 24,
                3 => 18,
                4 => 16,
                5 => 13,
                6 => 12,
                _ => FontSize
            }
        };
        return paragraph;
    }

    /// <summary>
    /// Skips a paragraph only when it has no parsed inlines and its raw lines are blank, so no
    /// empty Paragraph with a margin is added.
    /// </summary>
    private void AddParagraph(FlowDocument flowDocument, ParagraphBlock paragraph)
    {
        if (paragraph.Inline?.FirstChild == null && string.IsNullOrWhiteSpace(paragraph.Lines.ToString()))
        {
            return;
        }

        flowDocument.Blocks.Add(new Paragraph(RenderInlines(paragraph))
        {
            Margin = new Thickness(0, 0, 0, 4)
        });
    }

    private void AddLeafParagraph(FlowDocument flowDocument, LeafBlock leaf)
    {
        if (leaf.Inline?.FirstChild == null && string.IsNullOrWhiteSpace(leaf.Lines.ToString()))
        {
            return;
        }

        flowDocument.Blocks.Add(new Paragraph(RenderInlines(leaf))
        {
            Margin = new Thickness(0, 0, 0, 4)
        });
    }

    private void AddRawSourceParagraph(FlowDocument flowDocument, string source, SourceSpan span)
    {
        AddRawSourceBlock(flowDocument.Blocks, source, span);
    }

    /// <summary>
    /// Also handed to the list builder, so raw fallback inside lists follows the same rule:
    /// whitespace-only slices add nothing.
    /// </summary>
    private void AddRawSourceBlock(BlockCollection blocks, string source, SourceSpan span)
    {
        var text = Slice(source, span);
        if (string.IsNullOrWhiteSpace(text))
        {
            return;
        }

        blocks.Add(new Paragraph(CreateRunBuilder().BuildSpan(text))
        {
            Margin = new Thickness(0, 0, 0, 4)
        });
    }

    /// <summary>
    /// Falls back to the raw line text when Markdig produced no inline tree for the block.
    /// </summary>
    private Span RenderInlines(LeafBlock leaf)
    {
        var builder = CreateRunBuilder();
        return leaf.Inline?.FirstChild == null
            ? builder.BuildSpan(leaf.Lines.ToString())
            : builder.BuildSpan(leaf.Inline);
    }

    private MarkdownRunBuilder CreateRunBuilder()
    {
        return new MarkdownRunBuilder
        {
            InlineElementHandlers = InlineElementHandlers,
            LiteralInlineHandlers = LiteralInlineHandlers
        };
    }

    /// <summary>
    /// Each document takes FontName and FontSize as they are at the moment it is created.
    /// </summary>
    private FlowDocument CreateFlowDocument()
    {
        return new FlowDocument
        {
            FontFamily = new FontFamily(FontName),
            TextAlignment = TextAlignment.Left,
            FontSize = FontSize,
            PagePadding = MarkdownTextDefaults.PagePadding
        };
    }

    /// <summary>
    /// Clamps the span to the source. For example, with a 10-character source, start 7 and length
    /// 5, maxLength is 3 and the last 3 characters are returned. A missing source, a non-positive
    /// length or an out-of-range start gives an empty string.
    /// </summary>
    private static string Slice(string source, SourceSpan span)
    {
        if (string.IsNullOrEmpty(source) || span.Length <= 0)
        {
            return string.Empty;
        }

        if (span.Start < 0 || span.Start >= source.Length)
        {
            return string.Empty;
        }

        var maxLength = source.Length - span.Start;
        var length = Math.Min(span.Length, maxLength);
        return source.Substring(span.Start, length);
    }
}
