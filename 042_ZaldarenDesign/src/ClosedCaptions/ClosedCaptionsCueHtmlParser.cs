/*
 * Splits a cue's HTML into four texts by formatting: regular, bold, italic and bold-italic.
 * ParseCueHtml loads the markup with HtmlAgilityPack and hands the top-level nodes to
 * ProcessNodes. ProcessNodes walks the tree depth-first, switching bold and italic flags on when
 * it enters a b or i element and off when it leaves. Leaf nodes go to ExtractNodeText, which
 * appends them to the builder selected by the current flags. The flags dictionary is shared across
 * the whole recursion, and text of the same format is concatenated, so the order between different
 * formats is not kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;

namespace Zaldaren.Design.ClosedCaptions
{
    internal sealed class ClosedCaptionsCueHtmlParser
    {
        private const string BoldFormatTagName = "b";
        private const string ItalicFormatTagName = "i";

        #region Helpers

        /// <summary>
        /// Off means no enclosing tag. On is set by a closed tag and reset when that tag is left.
        /// Locked is set by a tag whose Closed property is false; ClearFormatFlags never resets it,
        /// so that formatting lasts for the rest of the cue.
        /// </summary>
        private enum FormatFlag
        {
            Off,
            On,
            Locked
        }

        #endregion

        #region Public methods

        /// <summary>
        /// All four keys are always returned, with an empty string where nothing matched; null
        /// input is parsed as empty. Example: "&lt;b&gt;Hi &lt;i&gt;there&lt;/i&gt;&lt;/b&gt; you"
        /// gives Bold "Hi ", BoldItalic "there", Regular " you" and Italic "".
        /// </summary>
        internal IDictionary<ClosedCaptionsTextFormat, string> ParseCueHtml(string cueHtml)
        {
            // TextFormats will hold our extracted text per format
            var textFormats = new Dictionary<ClosedCaptionsTextFormat, StringBuilder>
            {
                { ClosedCaptionsTextFormat.Regular, new StringBuilder() },
                { ClosedCaptionsTextFormat.Bold, new StringBuilder() },
                { ClosedCaptionsTextFormat.Italic, new StringBuilder() },
                { ClosedCaptionsTextFormat.BoldItalic, new StringBuilder() }
            };

            // Only bold and italic are tracked; BoldItalic is derived when both are set.
            var formatFlags = new Dictionary<ClosedCaptionsTextFormat, FormatFlag>
            {
                { ClosedCaptionsTextFormat.Bold, FormatFlag.Off },
                { ClosedCaptionsTextFormat.Italic, FormatFlag.Off },
            };

            var doc = new HtmlDocument();
            doc.LoadHtml(cueHtml ?? string.Empty);

            if (doc.DocumentNode.HasChildNodes)
                ProcessNodes(doc.DocumentNode.ChildNodes, textFormats, formatFlags);

            return
                textFormats.Select(kvp => new KeyValuePair<ClosedCaptionsTextFormat, string>(kvp.Key,
                        kvp.Value.ToString()))
                    .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        #endregion

        #region Private methods

        private void ProcessNodes(HtmlNodeCollection currentNodes,
            Dictionary<ClosedCaptionsTextFormat, StringBuilder> textFormats,
            Dictionary<ClosedCaptionsTextFormat, FormatFlag> formatFlags)
        {
            // Comment and other node types are dropped here, so their text never reaches any
            // format.
            var nodesToProcess =
                currentNodes.Where(
                    node => node.NodeType == HtmlNodeType.Text || node.NodeType == HtmlNodeType.Element);

            // Siblings are handled in document order, so text of one format is appended in reading
            // order.
            foreach (var node in nodesToProcess)
            {
                if (node.HasChildNodes)
                {
                    // Set formatting flag based on formatting node. Choices are:
                    // (1) no flag by default;
                    // (2) set;
                    // (3) self-contained, so no need to change flags
                    var preserveFormatFlags = SetFormatFlags(node, formatFlags);

                    // Recursively process child nodes
                    ProcessNodes(node.ChildNodes, textFormats, formatFlags);

                    // Clear the formatting flag to presumed original state
                    if (preserveFormatFlags)
                        ClearFormatFlags(node, formatFlags);
                }

                // A node with children has its text added through its children only.
                if (!node.HasChildNodes)
                    ExtractNodeText(node, textFormats, formatFlags);
            }
        }

        private void ExtractNodeText(
            HtmlNode node,
            Dictionary<ClosedCaptionsTextFormat, StringBuilder> textFormats,
            Dictionary<ClosedCaptionsTextFormat, FormatFlag> formatFlags)
        {
            // Don't bother copying in the format tags. They are represented by formatFlags
            if (IsFormatTag(node)) return;

            // A flag counts as set when it is On or Locked, so text under both tags goes only to
            // BoldItalic and not also to Bold or Italic.
            if (formatFlags[ClosedCaptionsTextFormat.Bold] != FormatFlag.Off &&
                formatFlags[ClosedCaptionsTextFormat.Italic] != FormatFlag.Off)
            {
                textFormats[ClosedCaptionsTextFormat.BoldItalic].Append(node.InnerText);
                return;
            }

            if (formatFlags[ClosedCaptionsTextFormat.Bold] != FormatFlag.Off)
            {
                textFormats[ClosedCaptionsTextFormat.Bold].Append(node.InnerText);
                return;
            }

            if (formatFlags[ClosedCaptionsTextFormat.Italic] != FormatFlag.Off)
            {
                textFormats[ClosedCaptionsTextFormat.Italic].Append(node.InnerText);
                return;
            }

            textFormats[ClosedCaptionsTextFormat.Regular].Append(node.InnerText);
        }

        /// <summary>
        /// Returns true only when this node changed a flag from Off. Example: in
        /// "&lt;b&gt;&lt;b&gt;x&lt;/b&gt;&lt;/b&gt;" the outer b sets Bold and returns true, the
        /// inner returns false, and leaving the inner b keeps Bold for the rest of the outer.
        /// </summary>
        private bool SetFormatFlags(HtmlNode node, IDictionary<ClosedCaptionsTextFormat, FormatFlag> formatFlags)
        {
            if (!IsFormatTag(node)) return false;

            if (node.Name == BoldFormatTagName && formatFlags[ClosedCaptionsTextFormat.Bold] == FormatFlag.Off)
            {
                formatFlags[ClosedCaptionsTextFormat.Bold] = node.Closed ? FormatFlag.On : FormatFlag.Locked;
                return true;
            }

            if (node.Name == ItalicFormatTagName && formatFlags[ClosedCaptionsTextFormat.Italic] == FormatFlag.Off)
            {
                formatFlags[ClosedCaptionsTextFormat.Italic] = node.Closed ? FormatFlag.On : FormatFlag.Locked;
                return true;
            }

            // False when the flag was already set, so only the tag that set it runs
            // ClearFormatFlags afterwards.
            return false;
        }

        /// <summary>
        /// Text nodes never count as format tags, even if their text matches a tag name.
        /// </summary>
        private static bool IsFormatTag(HtmlNode node)
        {
            return node.NodeType == HtmlNodeType.Element &&
                   (node.Name == BoldFormatTagName || node.Name == ItalicFormatTagName);
        }


        /// <summary>
        /// Called only for the node whose SetFormatFlags returned true. Only On is reset, so a
        /// Locked flag from an unclosed tag survives its exit.
        /// </summary>
        private void ClearFormatFlags(HtmlNode node, IDictionary<ClosedCaptionsTextFormat, FormatFlag> formatFlags)
        {
            if (node.NodeType != HtmlNodeType.Element) return;

            switch (node.Name)
            {
                case BoldFormatTagName:
                {
                    if (formatFlags[ClosedCaptionsTextFormat.Bold] == FormatFlag.On)
                        formatFlags[ClosedCaptionsTextFormat.Bold] = FormatFlag.Off;
                    break;
                }
                case ItalicFormatTagName:
                {
                    if (formatFlags[ClosedCaptionsTextFormat.Italic] == FormatFlag.On)
                        formatFlags[ClosedCaptionsTextFormat.Italic] = FormatFlag.Off;
                    break;
                }
            }
        }

        #endregion
    }
}
