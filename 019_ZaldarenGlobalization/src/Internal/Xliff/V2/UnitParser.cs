/*
 * Turns the target of an imported XLIFF 2.0 unit back into project content. The unit's original
 * data is flattened into an id-to-text map that all branches share. The unit type then selects the
 * output. Document-state units are rebuilt as Document/Content XML from the block, span and
 * generic codes that DocumentStateUnitBuilder writes. Caption units join the markup of every
 * segment. Any other type joins all plain text in the target.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using Zaldaren.Text;

using Localization.Xliff.OM.Core;

namespace Zaldaren.Globalization.Internal.Xliff.V2
{
    using Segment = global::Localization.Xliff.OM.Core.Segment;

    internal static class UnitParser
    {
        public static string Parse(Unit unit, global::Localization.Xliff.OM.Core.Target target)
        {
            // ToDictionary throws on duplicate data ids. A unit without original data gets an
            // empty map, so lookups simply fail instead of throwing.
            IReadOnlyDictionary<string, string> originalDataById = unit.OriginalData == null 
                ? new Dictionary<string, string>()
                : new ReadOnlyDictionary<string, string>(unit.OriginalData.DataElements.ToDictionary(data => data.Id, data => CollapseData(data.Text))); 
            
            if (unit.Type.Equals("Zaldaren:DocumentState", StringComparison.OrdinalIgnoreCase))
            {
                return ParseDocumentState(target, originalDataById);
            }

            // Caption units are read from every segment, not just from the target that the caller
            // passed in. Segments without a target add an empty string.
            if (unit.Type.Equals("Zaldaren:Captions", StringComparison.OrdinalIgnoreCase))
            {
                // Init a list to hold all the compiled captions
                var captions = new List<string>();
                
                foreach (var resource in unit.Resources)
                {
                    if (resource is Segment segment)
                    {
                        // Compile the xml from the text of a caption subunit
                        var captionXmlText = ParseCaptionSegment(unit, originalDataById, segment);
                      
                        // Add it to the list of all the compiled captions
                        captions.Add(captionXmlText);
                    }
                }
                
                return ClosedCaptionsXmlHelper.XmlFromTexts(captions);
            }
            return string.Concat(target.CollapseChildren<PlainText>().Select(text => text.Text));
        }

        /// <summary>
        /// Plain text is kept, and each code point is cast to a single char. Any other content,
        /// such as nested codes, is dropped from the data text.
        /// </summary>
        private static string CollapseData(IList<ResourceStringContent> data)
        {
            return string.Concat(
                data.Select(
                    content => content is PlainText text
                        ? text.Text
                        : content is CodePoint codePoint
                            ? ((char)codePoint.Code).ToString()
                            : string.Empty));
        }

        private static string ParseDocumentState(global::Localization.Xliff.OM.Core.Target target,
            IReadOnlyDictionary<string, string> originalDataById)
        {
            var document = new XDocument(
                new XElement("Document",
                    new XElement("Content",
                        ParseChildren(originalDataById, target.Text))));

            return document.ToString();
        }

        private static object[] ParseChildren(IReadOnlyDictionary<string, string> originalDataById,
            IList<ResourceStringContent> children, bool isParentLastChild = false)
        {
            var content = new List<object>();

            // Each child is paired with a flag that marks whether it is the last in the list.
            foreach (var (child, lastChild) in children.Select((node, i) => (node, i == children.Count - 1)))
            {
                if (child is PlainText text)
                {
                    content.Add(new XText(text.Text));
                }
                else if (child is StandaloneCode standaloneCode &&
                         standaloneCode.Id.StartsWith("generic_", StringComparison.OrdinalIgnoreCase) &&
                         originalDataById.TryGetValue(standaloneCode.DataReference, out var standaloneText) &&
                         standaloneText != string.Empty)
                {
                    // Data that is not well-formed XML is skipped, so one bad element does not
                    // fail the whole unit.
                    try
                    {
                        content.Add(XElement.Parse(originalDataById[standaloneCode.DataReference]));
                    }
                    catch (XmlException)
                    {
                    }
                }
                else if (child is SpanningCode spanningCode)
                {
                    if (spanningCode.Id.StartsWith("block_", StringComparison.OrdinalIgnoreCase))
                    {
                        // Block children are parsed recursively, so text and elements keep their
                        // order inside the Block.
                        content.Add(new XElement("Block",
                            ParseChildren(originalDataById, spanningCode.Text, lastChild).OfType<XNode>()));
                    }
                    else if (spanningCode.Id.StartsWith("span_", StringComparison.Ordinal))
                    {
                        var spanElement = new XElement("Span");
                        // The Text attribute joins the plain text that CollapseChildren returns
                        // for the span. Inline codes inside the span are not kept as markup.
                        var plainText = string.Concat(spanningCode.CollapseChildren<PlainText>().Select(text => text.Text));
                        spanElement.SetAttributeValue("Text", plainText);
                        if (spanningCode.DataReferenceStart != null &&
                            originalDataById.TryGetValue(spanningCode.DataReferenceStart, out var spanStyleXmlText) &&
                            spanStyleXmlText != string.Empty)
                        {
                            // This parse is not guarded. Malformed style XML throws, and the
                            // caller reports the unit as failed.
                            spanElement.Add(XElement.Parse(spanStyleXmlText));
                        }

                        content.Add(spanElement);
                        // The continue skips the generic container handling below, because the
                        // span's contents are already captured in its Text attribute.
                        continue;
                    }
                }

                if (child is IResourceStringContentContainer container)
                {
                    ParseChildren(originalDataById, container.Text);
                }
            }

            return content.ToArray();
        }

        private static string ParseCaptionSegment(Unit unit, IReadOnlyDictionary<string, string> originalDataById, Segment segment)
        {
            // Parse captions xml for this cue
            if (segment.Target != null)
            {
                // The text of the segment's target is used, and the source is ignored.
                return ParseCaptionContents(unit, originalDataById, segment.Target.Text);
            }

            return "";
        }

        private static string ParseCaptionContents(Unit unit, IReadOnlyDictionary<string, string> originalDataById,
            IList<ResourceStringContent> contents)
        {
            var builder = new StringBuilder();
            foreach (var content in contents)
            {
                if (content is PlainText text)
                {
                    builder.Append(ClosedCaptionsXmlHelper.FixCaptionText(text.Text));
                }
                // We have an formatting tag
                if (content is SpanningCode spanCode && originalDataById.ContainsKey(spanCode.Id))
                {
                    var tag = originalDataById[spanCode.Id];
                    
                    // Recursively parse the sub captions
                    var subCaption = ParseCaptionContents(unit, originalDataById, spanCode.Text);
                    // The data text is used as the tag name on both sides. Example: data "b"
                    // around text "Hi" gives "<b>Hi</b>", and nesting repeats this recursively.
                    builder.Append($"<{tag}>{subCaption}</{tag}>");
                }
            }
            return builder.ToString();
        }
    }
}
