/*
 * Converts the inline items of an XLIFF segment into Block elements holding Span elements. Paired
 * bpt/ept tags whose ids start with "block_" mark block boundaries. Inside a block, plain strings
 * become unstyled spans, "generic_" placeholders supply raw XML nodes, and other paired tags
 * supply a style element for the text they enclose. Whenever the block structure is inconsistent,
 * or any span cannot be built, the whole input falls back to a single block containing all the
 * plain text.
 */
using System.Xml;
using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;
using System.Xml.Linq;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Globalization.Internal.Xliff.V1_2 {
    internal static class XliffItemsParser {
        /// <summary>
        /// Each block is the content strictly between a begin tag and the end tag with the same id.
        /// For example, [bpt block_1, "Hi", ept block_1] sits at indices 0 and 2, giving the single
        /// item "Hi" and so Block(Span Text="Hi").
        /// </summary>
        public static IList<XElement> GetBlocks(IEnumerable<object> source) {
            var items = XliffTranslationUnitTagHelper.CollapseUnsupportedElements(source.ToArray());

            var beginTags = items.OfType<bpt>()
                .Where((bpt) => bpt.id.StartsWith("block_", StringComparison.Ordinal))
                .Select((bpt) => new { Bpt = bpt, Index = Array.IndexOf(items,  bpt) }).ToArray();

            var endTags = items.OfType<ept>()
                .Where((ept) => ept.id.StartsWith("block_", StringComparison.Ordinal))
                .Select((ept) => new { Ept = ept, Index = Array.IndexOf(items, ept) }).ToArray();

            // A repeated end-tag id would make the lookup below ambiguous and make ToDictionary
            // throw, so it falls back first.
            if (endTags.GroupBy(arg => arg.Ept.id, StringComparer.Ordinal).Any(group => group.Count() > 1)) {
                return CreateUnformattedBlock(items);
            }

            var endTagLoookup = endTags.ToDictionary((arg) => arg.Ept.id);

            // Every block begin id needs an end, and every end needs a begin. Otherwise the text
            // is returned unformatted.
            if(!beginTags.All(beginTag => endTagLoookup.ContainsKey(beginTag.Bpt.id))
             || !endTagLoookup.Keys.All(id => beginTags.Any(arg => arg.Bpt.id.Equals(id, StringComparison.Ordinal)))) {
                return CreateUnformattedBlock(items);
            }

            var blocks = new List<XElement>();
            foreach(var beginTag in beginTags) {
                if(!TryCreateSpans(GetItemsBetween(items, beginTag.Index, endTagLoookup[beginTag.Bpt.id].Index).ToArray(), out XNode[] spans)) {
                    return CreateUnformattedBlock(items);
                }

                blocks.Add(CreateBlockElement(spans.ToArray()));
            }

            return blocks;
        }
        
        private static XElement[] CreateUnformattedBlock(IEnumerable<object> sourceTags) {
            // Keeps only the string items, joined with no separator. Tags and their texts are
            // dropped.
            if (!TryCreateSpanElement(string.Join(string.Empty, sourceTags.OfType<string>()), null, out XElement spanElement)) {
                throw new InvalidOperationException();
            }

            return new[] { CreateBlockElement(new XElement[] { spanElement }) };
        }

        private static IEnumerable<T> GetItemsBetween<T>(this T[] source, int bptIndex, int eptIndex) {
            // Excludes both boundary indices. When the end tag comes right after the begin tag,
            // Take(0) gives an empty block.
            return source.Skip(bptIndex + 1).Take(eptIndex - bptIndex - 1);
        }

        private static XElement CreateBlockElement(IEnumerable<XNode> nodes) {
            return new XElement("Block", nodes);
        }

        /// <summary>
        /// Consumes the items in order through a queue, so a paired tag can pull in everything up
        /// to its matching end. Items matching no branch, such as stray ept or x elements, are
        /// dropped.
        /// </summary>
        private static bool TryCreateSpans(object[] items, out XNode[] spans) {
            spans = null;
            var spanList = new List<XNode>();

            var queue = new Queue(items);

            while (queue.Count > 0) {
                var item = queue.Dequeue();
                if (item is string) {
                    if(!TryCreateSpanElement(item.ToString(), null, out XElement spanElement)) {
                        return false;
                    }

                    spanList.Add(spanElement);
                }
                else if (item is ph ph 
                && ph.id.StartsWith("generic_", StringComparison.Ordinal) 
                && ph.Text != null && ph.Text.Length != 0) {
                    try {
                        // The placeholder's text pieces are joined and parsed as one XML element.
                        // Text that fails to parse is skipped silently and does not fail the
                        // block.
                        spanList.Add(XElement.Parse(string.Join("", ph.Text)));
                    }
                    catch (XmlException) {
                    }
                }
                else if (item is bpt beginPairedTag) {
                    // A bpt that is the last item has nothing to enclose and is ignored.
                    if(queue.Count > 0) {
						var stringBuilder = new System.Text.StringBuilder();
						item = queue.Dequeue();
                        // Only strings between the paired tags are kept, so nested tags add no
                        // text. Running out of items before the matching ept fails the whole
                        // block.
                        while (!IsEndPairedTag(item, beginPairedTag)) {
                            if(item is string) {
								stringBuilder.Append(item);
							}

                            if(queue.Count == 0) {
                                return false;
                            }

                            item = queue.Dequeue();
                        }

                        // The first text entry of the begin tag must parse as the span's style
                        // element. A missing or unparsable style fails the block.
                        if(beginPairedTag.Text == null || beginPairedTag.Text.Length == 0
                        || !TryCreateSpanElement(stringBuilder.ToString(), beginPairedTag.Text[0], out XElement spanElement)) {
                            return false;
                        }

                        spanList.Add(spanElement);
                    }
                }
            }

            spans = spanList.ToArray();
            return true;
        }

        /// <summary>
        /// Builds a Span with the text as its Text attribute. A null or empty style gives a span
        /// with no child element, which always succeeds.
        /// </summary>
        private static bool TryCreateSpanElement(string spanText, string spanStyleElementText, out XElement spanElement) {
            spanElement = null;

            var content = new List<object>();
            if(!string.IsNullOrEmpty(spanStyleElementText)) {
                try {
                    content.Add(XElement.Parse(spanStyleElementText));
                }
                catch(XmlException) {
                    return false;
                }
            }

            spanElement = new XElement("Span", content);
            spanElement.SetAttributeValue("Text", spanText);
            return true;
        }

        private static bool IsEndPairedTag(object canidate, bpt beginPairedTag) {
            // True only for an ept with exactly the same id. Any other item gives false.
            return (canidate as ept)?.id.Equals(beginPairedTag.id, StringComparison.Ordinal) ?? false;
        }
    }
}
