/*
 * Builds the HTML node for one span: a span element holding HTML-encoded text, with br elements
 * standing in for line breaks. GetNode then adds the span's data-sl attributes and style attribute
 * from HtmlStyleAttributeExtractor to the outermost node that GetFullNode returns, which for a
 * lone line break is the br itself.
 */
using System.Net;
using HtmlAgilityPack;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Text.Html;

namespace Zaldaren.Text.TextConversion.DocumentStateToHtml
{
    public sealed class HtmlTextNodeGenerator
    {
        /// <summary>
        /// CRLF is listed first so it matches as one break, not as CR then LF. The capture groups
        /// make Regex.Split keep the breaks as their own chunks, e.g. "a\r\nb" gives "a", "\r\n",
        /// "b".
        /// </summary>
        private const string LineBreakRegexPattern = "(\r\n)|(\r)|(\n)";

        private static readonly Regex LineBreaksRegex = new(LineBreakRegexPattern, RegexOptions.Compiled);
        private readonly HtmlStyleAttributeExtractor attributeExtractor = new HtmlStyleAttributeExtractor();

        public HtmlNode GetNode(ISpan documentSpan)
        {
            var outputNode = GetFullNode(documentSpan);
            var spanStyle = documentSpan.Style;

            foreach (var attributeName_andValue in attributeExtractor.GetSpecialStylingAttributes(spanStyle))
                outputNode.SetAttributeValue(attributeName_andValue.Item1, attributeName_andValue.Item2);

            var stringStyle = attributeExtractor.GetHtmlStyle(spanStyle).GenerateStyleAttributeString();
            if (!string.IsNullOrEmpty(stringStyle))
                outputNode.SetAttributeValue("style", stringStyle);

            return outputNode;
        }

        private HtmlNode GetFullNode(ISpan documentSpan)
        {
            var spanText = documentSpan.Text;
            if (string.IsNullOrEmpty(spanText) || !spanText.Contains("\r") && !spanText.Contains("\n"))
                return GetNodeInternal(documentSpan);

            var textChunks = LineBreaksRegex.Split(spanText).Where(s => !string.IsNullOrEmpty(s)).ToList();
            // A single chunk left after dropping empty strings means the text is one bare line
            // break, such as "\n", which becomes a plain br.
            if (textChunks.Count == 1)
                return GetNodeInternal(documentSpan);

            var htmlDoc = new HtmlDocument();
            var fullNode = htmlDoc.CreateElement("span");
            foreach (var chunk in textChunks)
                if (chunk == "\n" || chunk == "\r" || chunk == "\r\n")
                    fullNode.AppendChild(MakeLineBreak(htmlDoc, chunk));
                else
                    fullNode.AppendChild(htmlDoc.CreateTextNode(WebUtility.HtmlEncode(chunk)));

            return fullNode;
        }

        private HtmlNode GetNodeInternal(ISpan documentSpan)
        {
            var formattedText = documentSpan.Text;

            var htmlDoc = new HtmlDocument();
            if (formattedText == "\n" || formattedText == "\r" || formattedText == "\r\n")
                return MakeLineBreak(htmlDoc, formattedText);

            var node = htmlDoc.CreateElement("span");
            // Empty text still yields an empty span, so the style attributes have a node to sit
            // on.
            if (!string.IsNullOrEmpty(formattedText))
                node.AppendChild(htmlDoc.CreateTextNode(WebUtility.HtmlEncode(formattedText)));

            return node;
        }

        private static HtmlNode MakeLineBreak(HtmlDocument htmlDoc, string text)
        {
            var lineBreakNode = htmlDoc.CreateElement("br");
            // The class keeps CR and CRLF distinguishable from a bare LF, which gets no class.
            if (text == "\r")
                lineBreakNode.SetAttributeValue("class", "cr");
            if (text == "\r\n")
                lineBreakNode.SetAttributeValue("class", "crlf");
            return lineBreakNode;
        }
    }
}
