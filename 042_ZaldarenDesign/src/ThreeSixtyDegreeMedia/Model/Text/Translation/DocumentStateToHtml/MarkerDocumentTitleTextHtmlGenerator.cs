/*
 * Builds an HtmlAgilityPack document from a text document. It walks every block's spans in order
 * and appends one node per span, made by a shared HtmlTextNodeGenerator, directly under the
 * document root. Blocks add no elements of their own, so spans from different blocks end up as
 * siblings.
 */
using Zaldaren.Text;
using Zaldaren.Text.TextConversion.DocumentStateToHtml;
using HtmlAgilityPack;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.Translation.DocumentStateToHtml
{
    internal sealed class MarkerDocumentTitleTextHtmlGenerator : IHtmlGenerator
    {
        public HtmlDocument GenerateHtmlDocument(IDocument document)
        {
            HtmlDocument htmlDoc = new HtmlDocument();
            IContent content = document.Content;
            HtmlNode htmlDocNode = htmlDoc.DocumentNode;
            foreach (IBlock block in content.Blocks)
            {
                foreach (ISpan span in block.Spans)
                {
                    var node = textNodeGenerator.GetNode(span);
                    htmlDocNode.AppendChild(node);
                }
            }

            return htmlDoc;
        }

        private readonly HtmlTextNodeGenerator textNodeGenerator = new();
    }
}
