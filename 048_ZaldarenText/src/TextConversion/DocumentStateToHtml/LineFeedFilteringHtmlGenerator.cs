/*
 * Strips one trailing LF from each block before passing the document to the wrapped generator.
 * Blocks that are exactly "\n", or that do not end in LF, are left unchanged. In a changed block,
 * the last non-empty span loses its final character and the other spans are copied. The new
 * document is built from a new Content that holds only the copied blocks.
 */
using System;
using System.Linq;
using Zaldaren.Text.Xml;

namespace Zaldaren.Text.TextConversion.DocumentStateToHtml
{
    public class LineFeedFilteringHtmlGenerator : IHtmlGenerator
    {
        private readonly IHtmlGenerator subGenerator;

        public LineFeedFilteringHtmlGenerator(IHtmlGenerator subGenerator)
        {
            this.subGenerator = subGenerator;
        }

        public HtmlAgilityPack.HtmlDocument GenerateHtmlDocument(IDocument document)
        {
            // ReSharper disable once CoVariantArrayConversion
            var newBlocks = document.Content.Blocks
                .Select(ModifyBlock)
                .Select(b => new Block(b))
                .ToArray();
            var doc = new Xml.Document(new Content
            {
                blocks = newBlocks
            });
            return subGenerator.GenerateHtmlDocument(doc);
        }

        private IBlock ModifyBlock(IBlock block)
        {
            var text = block.Text;
            if (text == "\n" || !text.EndsWith("\n", StringComparison.Ordinal))
                return block;

            var spans = block.Spans.Select(sp => new Span(sp)).ToList();
            // Empty trailing spans are skipped so the character is cut from the span that actually
            // holds the text.
            var lastIndex = spans.FindLastIndex(sp => sp.Text.Length > 0);

            var newSpans = spans.Select((sp, i) => i == lastIndex ? ModifyLastSpan(sp) : sp).ToArray();
            return new Block(block) {spans = newSpans};
        }

        private Span ModifyLastSpan(ISpan span)
        {
            var text = span.Text;
            // This assumes the block's final "\n" sits in its last non-empty span. Removing one character
            // turns "a\r\n" into "a\r".
            return new Span(text.Substring(0, text.Length - 1), span.Style);
        }
    }
}
