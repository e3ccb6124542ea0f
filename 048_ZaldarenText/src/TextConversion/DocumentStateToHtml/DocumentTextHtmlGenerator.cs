/*
 * Turns a document's blocks into an HtmlAgilityPack document with one element per block, and
 * groups consecutive list blocks into ol or ul elements nested by indent level.
 * GenerateHtmlDocument walks the blocks in order and tracks three things: the current parent node,
 * whether the previous block was a list item, and that block's indent level. CreateWrapperNode
 * builds each block's element from its data attributes, its CSS style string and one child node
 * per span from HtmlTextNodeGenerator. Non-list blocks become h1 to h4 when their text style level
 * says so, and div otherwise.
 */
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text.Html;
using HtmlAgilityPack;
using System.Collections.Generic;

namespace Zaldaren.Text.TextConversion.DocumentStateToHtml
{
    public class DocumentTextHtmlGenerator : IHtmlGenerator
    {
        /// <summary>
        /// May be null; GetElementName then makes every non-list block a div.
        /// </summary>
        private readonly ITextStyleFactory textStyleFactory;
        protected readonly HtmlTextNodeGenerator textNodeGenerator = new HtmlTextNodeGenerator();
        private readonly HtmlStyleAttributeExtractor attributeExtractor = new HtmlStyleAttributeExtractor();

        public DocumentTextHtmlGenerator(ITextStyleFactory textStyleFactory)
        {
            this.textStyleFactory = textStyleFactory;
        }

        public HtmlDocument GenerateHtmlDocument(IDocument document)
        {
            var htmlDoc = new HtmlDocument();

            HtmlNode rootNode = htmlDoc.DocumentNode;
            var blocks = document.Content;

            bool currentIsList = false;
            HtmlNode parentNode = rootNode;
            // Records the indent level each list element was opened at, so a shallower block knows
            // how far up to climb.
            var listLevels = new Dictionary<HtmlNode, int>();

            // Appends the new list under whatever parentNode is at the time. Its tag is fixed by
            // the block that opens it, so later items at the same level whose ListStyle differs in
            // IsNumbered still join this list.
            HtmlNode CreateListNode(IBlockStyle blockStyle)
            {
                string listTag = blockStyle.ListStyle.IsNumbered ? ("ol") : ("ul");
                var node = htmlDoc.CreateElement(listTag);
                listLevels[node] = blockStyle.IndentLevel ?? 0;
                parentNode.AppendChild(node);
                return node;
            }

            int currentIndentLevel = 0;

            foreach (var block in blocks.Blocks)
            {
                var blockStyle = block.Style ?? BlockStyles.None;
                bool isList = blockStyle.IsList();

                int indentLevel = blockStyle.IndentLevel ?? 0;

                // Entering a list from plain blocks opens a top-level list under the root; leaving
                // a list drops back to the root.
                if (isList != currentIsList)
                {
                    parentNode = isList ? CreateListNode(blockStyle) : rootNode;
                }
                else if (isList && indentLevel != currentIndentLevel)
                {
                    // A deeper block opens a nested list directly inside the current list element,
                    // not inside its last li.
                    if (indentLevel > currentIndentLevel)
                    {
                        parentNode = CreateListNode(blockStyle);
                    }
                    else if (indentLevel < currentIndentLevel)
                    {
                        // Climb out of every nested list opened deeper than the new level, but
                        // never above the outermost list.
                        while (parentNode.ParentNode != rootNode && listLevels[parentNode] > indentLevel)
                            parentNode = parentNode.ParentNode;
                    }
                }

                // Example: indents 0, 2, 1 give a level-0 list holding a level-2 list. The level-1
                // block climbs from the level-2 list to the level-0 list and is appended there,
                // and currentIndentLevel becomes 1.
                currentIsList = isList;
                currentIndentLevel = indentLevel;

                var wrapperNodeType = isList ? "li" : GetElementName(blockStyle);

                var wrapperNode = CreateWrapperNode(block, wrapperNodeType);
                parentNode.AppendChild(wrapperNode);
            }

            return htmlDoc;
        }

        private HtmlNode CreateWrapperNode(IBlock block, string elementName)
        {
            var node = new HtmlDocument().CreateElement(elementName);

            foreach (var attributeNameAndValue in attributeExtractor.GetSpecialStylingAttributes(block.Style ?? BlockStyles.None))
                node.SetAttributeValue(attributeNameAndValue.Item1, attributeNameAndValue.Item2);

            var htmlStyle = GetHtmlStyle(block.Style ?? BlockStyles.None).GenerateStyleAttributeString();
            if (!string.IsNullOrEmpty(htmlStyle))
                node.SetAttributeValue("style", htmlStyle);

            foreach (var documentSpan in block.Spans)
                node.AppendChild(textNodeGenerator.GetNode(documentSpan));

            return node;
        }

        /// <summary>
        /// Levels H1 to H4 map to the matching heading tags; any other level, a missing text style
        /// or a missing factory gives div.
        /// </summary>
        private string GetElementName(IBlockStyle blockStyle)
        {
            var textStyle = textStyleFactory?.GetTextStyle(blockStyle.TextStyle);
            return textStyle?.Level switch
            {
                Enums.TextStyleLevel.H1 => "h1",
                Enums.TextStyleLevel.H2 => "h2",
                Enums.TextStyleLevel.H3 => "h3",
                Enums.TextStyleLevel.H4 => "h4",
                _ => "div"
            };
        }


        /// <summary>
        /// Yields the block's base span style values first, then the block's own margin, indent and
        /// list values, lazily.
        /// </summary>
        protected IEnumerable<CssStyleAttributeValue> GetHtmlStyle(IBlockStyle blockStyle)
        {
            foreach (var attributeValue in attributeExtractor.GetHtmlStyle(blockStyle.BaseSpanStyle))
                yield return attributeValue;
            foreach (var attributeValue in attributeExtractor.GetHtmlStyle(blockStyle))
                yield return attributeValue;
        }
    }
}
