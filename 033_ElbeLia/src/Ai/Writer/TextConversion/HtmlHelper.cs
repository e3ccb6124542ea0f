/*
 * Static helpers for preparing HTML. GetHtmlDocument removes whitespace between tags, parses with
 * auto-closing and nested-tag fixing, and then moves ul and ol lists out of enclosing span
 * elements so that no list stays inside an inline span. The other helpers escape text for display,
 * remove ZWJ emoji sequences, and compare counts of angle brackets.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Zaldaren.Text;

using HtmlAgilityPack;
using System;

namespace ElbeLia.Ai.Writer.TextConversion
{
    internal static class HtmlHelper
    {
        /// <summary>
        ///     Note: Using this class will change html input, like closing unclosed tags.
        /// </summary>
        public static HtmlDocument GetHtmlDocument(string html)
        {
            // Removes whitespace that runs from one '>' to the next '<', so newlines and
            // indentation between tags do not become text nodes; for example "</p>\n  <p>" becomes
            // "</p><p>".
            html = Regex.Replace(html, @">\s+<", "><");

            var htmlDocument = new HtmlDocument
                               {
                                   OptionAutoCloseOnEnd = true,
                                   OptionFixNestedTags = true
                               };
            htmlDocument.LoadHtml(html);
            NormalizeHtml(htmlDocument);
            return htmlDocument;
        }

        public static string EscapeHtmlForDisplay(string html)
        {
            var result = new StringBuilder();
            foreach (var c in html)
            {
                // Surrogate halves are copied unchanged, so a character outside the basic plane is
                // not written as two separate numeric entities.
                if (char.IsSurrogate(c))
                {
                    result.Append(c);
                    continue;
                }

                var characterValue = Convert.ToInt32(c);
                // Any other non-ASCII character becomes a decimal entity; for example 'é' (233)
                // becomes "&#233;".
                if (characterValue > 127)
                {
                    result.AppendFormat("&#{0};", characterValue);
                    continue;
                }

                switch (c)
                {
                    // Line breaks are dropped, and the apostrophe is the only ASCII character
                    // escaped; <, >, & and double quotes pass through unchanged.
                    case '\n': continue;
                    case '\r': continue;
                    case '\'':
                        result.Append("&apos;");
                        continue;
                    default:
                        result.Append(c);
                        continue;
                }
            }

            return result.ToString();
        }

        public static string PreFilterContentString(string text)
        {
            return EmojiHelper.RemoveZwjEmojiSequences(text);
        }

        public static bool TagsAreClosed(string html)
        {
            // Only the number of '<' and '>' characters is compared, so "<b>" and "<<>>" both pass
            // while "<b" fails; angle brackets inside text count as well.
            var openTagCount = html.Count(c => c == '<');
            var closedTagCount = html.Count(c => c == '>');
            return openTagCount == closedTagCount;
        }

        private static void NormalizeHtml(HtmlDocument htmlDocument)
        {
            // Bulleted lists are handled first, then numbered lists, and each pass searches again
            // from the document root.
            foreach (var nestedBlockElementName in new[] { "ul", "ol" })
            {
                NormalizeNestedBlockNodes(htmlDocument.DocumentNode, nestedBlockElementName);
            }
        }

        private static void NormalizeNestedBlockNodes(HtmlNode node, string nestedBlockElementName)
        {
            // The path searches the node that is passed in and its descendants only.
            var nodesWithNestedBlocks = node.SelectNodes("descendant-or-self::span[" + nestedBlockElementName + "]");
            // SelectNodes returns null, not an empty collection, when nothing matches.
            if (nodesWithNestedBlocks is null)
            {
                return;
            }

            foreach (var nodeWithNestedBlock in nodesWithNestedBlocks)
            {
                // Only the first list child is split out here; any later list stays in the
                // trailing clone and is handled by the recursive call.
                var nestedListNode = nodeWithNestedBlock.SelectSingleNode(nestedBlockElementName);

                var nodeHtml = nodeWithNestedBlock.InnerHtml;
                // The list's outer HTML is located by text search in the span's inner HTML; for
                // <span>a<ul>…</ul>b</span> the two pieces are "a" and "b".
                var nestedBlockIndex = nodeHtml.IndexOf(nestedListNode.OuterHtml);
                var firstNodeHtml = nodeHtml.Substring(0, nestedBlockIndex).Trim();
                var secondNodeHtml = nodeHtml.Substring(nestedBlockIndex + nestedListNode.OuterHtml.Length).Trim();

                // Shallow clones keep the span's name and attributes, style included, but none of
                // its children.
                var firstNode = nodeWithNestedBlock.CloneNode(false);
                firstNode.InnerHtml = firstNodeHtml;

                var secondNode = nodeWithNestedBlock.CloneNode(false);
                secondNode.InnerHtml = secondNodeHtml;

                // Each piece is inserted before the original in turn, which leaves the order
                // text-before, list, text-after at the span's own level.
                nodeWithNestedBlock.ParentNode.InsertBefore(firstNode, nodeWithNestedBlock);
                nodeWithNestedBlock.ParentNode.InsertBefore(nestedListNode, nodeWithNestedBlock);
                nodeWithNestedBlock.ParentNode.InsertBefore(secondNode, nodeWithNestedBlock);

                // List children with no style of their own take the span's style, so the removed
                // span's formatting is kept; ToList takes a snapshot of the children before any
                // attributes change.
                foreach (var childNode in nestedListNode.ChildNodes.ToList()
                                                        .Where(child => !child.Attributes.Contains("style")))
                {
                    childNode.SetAttributeValue("style", nodeWithNestedBlock.GetAttributeValue("style", ""));
                }

                nodeWithNestedBlock.Remove();

                // Recursion on the trailing clone picks up a further list that was inside the same
                // span.
                NormalizeNestedBlockNodes(secondNode, nestedBlockElementName);
            }
        }
    }
}
