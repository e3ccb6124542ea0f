/*
 * Parses caption text as HTML into a flat list of runs, each holding its text and the b, i or u
 * tags around it, and rebuilds minimal HTML from such runs. Parsing walks the node tree
 * recursively with a stack of open formatting elements. Each text node becomes a run tagged with
 * everything on that stack. A speaker element outside any formatting element adds a "Name: "
 * prefix run. Rebuilding keeps its own stack of open tags and only closes or opens tags where
 * neighbouring runs differ.
 */
namespace Zaldaren.ClosedCaptions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using HtmlAgilityPack;

    public sealed class ClosedCaptionFormattedText
    {
        public string OriginalText { get; }

        /// <summary>
        /// Only parsing sets this, so text built from runs always reports false.
        /// </summary>
        public bool ContainsUnsupportedFormatting { get; private set; }

        /// <summary>
        /// Rebuilt on every read, not cached.
        /// </summary>
        public string CleanedUpText => this.BuildCleanedUpText();

        public IReadOnlyList<ClosedCaptionFormattedTextRun> TextRuns { get; }

        /// <summary>
        /// Keys compare ignoring case, so &lt;B&gt; and &lt;b&gt; map to the same tag.
        /// </summary>
        private static readonly Dictionary<string, ClosedCaptionTextFormattingTag> SupportedFormattingTags = new Dictionary<string, ClosedCaptionTextFormattingTag>(StringComparer.OrdinalIgnoreCase)
        {
            { ClosedCaptionTextFormattingTag.Bold.HtmlTagName, ClosedCaptionTextFormattingTag.Bold },
            { ClosedCaptionTextFormattingTag.Italic.HtmlTagName, ClosedCaptionTextFormattingTag.Italic },
            { ClosedCaptionTextFormattingTag.Underline.HtmlTagName, ClosedCaptionTextFormattingTag.Underline }
        };

        private static readonly Dictionary<string, ClosedCaptionTextTransformTag> SupportedTransformTags = new Dictionary<string, ClosedCaptionTextTransformTag>(StringComparer.OrdinalIgnoreCase)
        {
            { ClosedCaptionTextTransformTag.Speaker.HtmlTagName, ClosedCaptionTextTransformTag.Speaker }
        };

        public ClosedCaptionFormattedText(string text)
        {
            this.OriginalText = text;
            this.TextRuns = BuildTextRuns(text);
        }

        public ClosedCaptionFormattedText(IEnumerable<ClosedCaptionFormattedTextRun> textRuns)
        {
            this.TextRuns = textRuns.ToList();
            // The rebuilt HTML becomes OriginalText, and ContainsUnsupportedFormatting stays
            // false.
            this.OriginalText = this.BuildCleanedUpText();
        }


        /// <summary>
        /// Take runs "Hi " [b] and "there" [i, b]. The first run opens &lt;b&gt;, the second keeps
        /// it open and adds &lt;i&gt;, and the final close gives "&lt;b&gt;Hi
        /// &lt;i&gt;there&lt;/i&gt;&lt;/b&gt;". Runs "a" [b] then "c" [i] give
        /// "&lt;b&gt;a&lt;/b&gt;&lt;i&gt;c&lt;/i&gt;".
        /// </summary>
        private string BuildCleanedUpText()
        {   
            var htmlStringBuilder = new StringBuilder();
            var currentTagStack = new Stack<ClosedCaptionTextFormattingTag>();

            foreach (var textRun in this.TextRuns)
            {
                CloseTags(currentTagStack, textRun, htmlStringBuilder);

                foreach (var formattingTag in textRun.FormattingTags)
                {
                    // A tag still open from an earlier run is not opened a second time.
                    if (!currentTagStack.Any(currentTag => currentTag.HtmlTagName == formattingTag.HtmlTagName))
                    {
                        htmlStringBuilder.Append('<').Append(formattingTag.HtmlTagName).Append('>');
                        currentTagStack.Push(formattingTag);
                    }
                }

                htmlStringBuilder.Append(textRun.Text);
            }

            // A null run closes every tag still open, so the output is balanced.
            CloseTags(currentTagStack, null, htmlStringBuilder);

            return htmlStringBuilder.ToString();
        }

        /// <summary>
        /// Pops tags until every open tag is one the next run still uses. A null run at the end of the text
        /// closes all of them.
        /// </summary>
        private static void CloseTags(Stack<ClosedCaptionTextFormattingTag> currentTagStack, ClosedCaptionFormattedTextRun? textRun, StringBuilder htmlStringBuilder)
        {
            while (currentTagStack.Count > 0)
            {
                // Only the top tag is ever popped. When a lower tag must close, the tags above it
                // close too and are reopened by the next run if it still uses them. For example,
                // with b then i open and a next run using only i, this writes "</i></b>" and then
                // "<i>".
                var lastSetTag = currentTagStack.Peek();

                if (currentTagStack.Any(openTag => textRun?.FormattingTags?.All(tag => tag.HtmlTagName != openTag.HtmlTagName) ?? true))
                {
                    htmlStringBuilder.Append("</").Append(lastSetTag.HtmlTagName).Append('>');
                    currentTagStack.Pop();
                }
                else
                {
                    break;
                }
            }
        }

        private List<ClosedCaptionFormattedTextRun> BuildTextRuns(string text)
        {
            var formattedTextRuns = new List<ClosedCaptionFormattedTextRun>();
            var htmlDocument = new HtmlAgilityPack.HtmlDocument();
            // Null text is parsed as an empty string.
            htmlDocument.LoadHtml(text ?? string.Empty);

            // When parsing produced no nodes, the whole text becomes one unformatted run.
            if (!htmlDocument.DocumentNode.HasChildNodes)
            {
                formattedTextRuns.Add(new ClosedCaptionFormattedTextRun(text ?? string.Empty));
                this.ContainsUnsupportedFormatting = false;
                return formattedTextRuns;
            }

            var formattingNodeProcessingStack = new Stack<HtmlNode>();
            this.ProcessNodes(htmlDocument.DocumentNode.ChildNodes, formattedTextRuns, formattingNodeProcessingStack);

            return formattedTextRuns;
        }

        private void ProcessNodes(HtmlNodeCollection currentNodes, List<ClosedCaptionFormattedTextRun> formattedTextRuns, Stack<HtmlNode> formattingNodeProcessingStack)
        {
            foreach (var childNode in currentNodes)
            {
                // Only nodes with children take this branch. Childless elements such as an empty
                // <b></b> add nothing, and comment nodes fall through both branches.
                if ((childNode.NodeType == HtmlNodeType.Element
                    || childNode.NodeType == HtmlNodeType.Text)
                    && childNode.HasChildNodes)
                {
                    var isSupportedFormattingNode = false;
                    if (IsSupportedFormattingNode(childNode))
                    {
                        // Pushed before descending so that every text node inside carries this
                        // tag, and popped once the children are done.
                        formattingNodeProcessingStack.Push(childNode);
                        isSupportedFormattingNode = true;
                    }
                    else if (IsSupportedTransformNode(childNode, formattingNodeProcessingStack))
                    {
                        // The prefix run is added before the runs for the element's own content.
                        var text = SupportedTransformTags[childNode.Name].Transform(childNode);
                        formattedTextRuns.Add(new ClosedCaptionFormattedTextRun(text));
                    }
                    
                    // The recursion shares the same run list and stack, so runs come out in
                    // document order.
                    this.ProcessNodes(childNode.ChildNodes, formattedTextRuns, formattingNodeProcessingStack);

                    if (!isSupportedFormattingNode)
                    {
                        // Every element with children that is not b, i or u reaches this,
                        // including a speaker element handled above.
                        this.ContainsUnsupportedFormatting = true;
                    }
                    else
                    {
                        formattingNodeProcessingStack.Pop();
                    }
                }
                else if (childNode.NodeType == HtmlNodeType.Text)
                {
                    // Nested duplicates such as <b><b>x</b></b> collapse to one tag, because
                    // SetFormattingTag skips names it already has.
                    formattedTextRuns.Add(BuildTextRun(childNode.InnerText, formattingNodeProcessingStack));
                }
            }
        }

        private static bool IsSupportedFormattingNode(HtmlNode node)
        {
            return node.NodeType == HtmlNodeType.Element && SupportedFormattingTags.ContainsKey(node.Name);
        }

        private static bool IsSupportedTransformNode(HtmlNode node, Stack<HtmlNode> formattingNodeStack)
        {
            // Requires an empty formatting stack, so a speaker element inside b, i or u is not
            // transformed.
            return node.NodeType == HtmlNodeType.Element && formattingNodeStack.Count == 0 && SupportedTransformTags.ContainsKey(node.Name);
        }

        private static ClosedCaptionFormattedTextRun BuildTextRun(string text, Stack<HtmlNode> formattingNodeStack)
        {
            var formattedTextRun = new ClosedCaptionFormattedTextRun(text);
            // A stack enumerates from the top, so text in <b><i>x</i></b> gets its tags in the
            // order [i, b].
            foreach (var formattingNode in formattingNodeStack)
            {
                formattedTextRun.SetFormattingTag(SupportedFormattingTags[formattingNode.Name]);
            }

            return formattedTextRun;
        }
    }
}
