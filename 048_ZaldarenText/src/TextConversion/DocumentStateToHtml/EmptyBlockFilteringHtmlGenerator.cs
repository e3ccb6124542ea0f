/*
 * Drops blocks whose Length is zero, then hands the document to the wrapped generator, with
 * Content and Document rebuilt around copies of the remaining blocks. When the document, its
 * content or its block list is null, the original document goes to the wrapped generator
 * unchanged, null included.
 */
using System.Linq;
using Zaldaren.Text.Xml;

namespace Zaldaren.Text.TextConversion.DocumentStateToHtml
{
    public sealed class EmptyBlockFilteringHtmlGenerator : IHtmlGenerator
    {
        private readonly IHtmlGenerator subGenerator;

        public EmptyBlockFilteringHtmlGenerator(IHtmlGenerator subGenerator)
        {
            this.subGenerator = subGenerator;
        }

        public HtmlAgilityPack.HtmlDocument GenerateHtmlDocument(IDocument document)
        {
            var nonEmptyBlocks = document?.Content?.Blocks?.Where(b => b.Length > 0)?.Select(b => new Block(b))?.ToArray();

            // if there are no blocks to filter, just pass the document through without modification
            if (nonEmptyBlocks == null)
                return subGenerator.GenerateHtmlDocument(document);

            var content = new Content(document.Content) {blocks = nonEmptyBlocks};
            var newDocument = new Xml.Document(document) {content = content};

            return subGenerator.GenerateHtmlDocument(newDocument);
        }
    }
}
