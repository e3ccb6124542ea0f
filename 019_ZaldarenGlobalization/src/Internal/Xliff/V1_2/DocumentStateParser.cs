/*
 * Converts an XML document state into the source content of one XLIFF 1.2 trans-unit. Each Block
 * becomes a bpt/ept pair wrapping its children. A Span child becomes an optional style bpt/ept
 * pair around a g group that holds the span's text. Any other child becomes a ph that carries its
 * unformatted XML. One running counter numbers blocks and children, so ids stay unique across the
 * whole unit.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;

namespace Zaldaren.Globalization.Internal.Xliff.V1_2
{
    internal static class DocumentStateParser
    {
        /// <summary>
        /// Builds a trans-unit whose datatype marks it as document state and whose space is
        /// preserve, so the export keeps its whitespace.
        /// </summary>
        public static transunit CreateTranslationUnit(string translationUnitId, string sourceDocument)
        {
            var items = GetItemsFromDocument(sourceDocument);

            return new transunit
            {
                id = translationUnitId,
                datatype = "x-DocumentState",
                space = "preserve",
                source = new source
                {
                    Items = items.ToArray()
                }
            };
        }

        /// <summary>
        /// Example: a Block holding a Span and an Image yields block_0, then span_1/text_1, then
        /// generic_2. A second Block would start at block_3.
        /// </summary>
        private static List<object> GetItemsFromDocument(string s)
        {
            var items = new List<object>();

            var elementId = 0;
            var document = XDocument.Parse(s);
            foreach (var block in document.Descendants("Block"))
            {
                // The same id goes on the opening bpt and on the closing ept, so the pair can be
                // matched when the translation is read back.
                var blockId = "block_" + elementId++;
                
                var blockStartElement = new bpt
                    {
                        id = blockId,
                        ctype = "x-block"
                    };
                var blockEndElement = new ept() {id = blockId};

                items.Add(blockStartElement);
                
                foreach (var element in block.Elements())
                {
                    if (element.Name.LocalName == "Span")
                    {
                        // The index is used up even when the span produces no items, so later ids
                        // can skip numbers.
                        items.AddRange(CreateSpanElements(element, elementId++));
                    }
                    else
                    {
                        items.Add(CreateGenericElement(element, elementId++));
                    }
                }
                
                items.Add(blockEndElement);
            }

            return items;
        }

        private static object CreateGenericElement(XElement element, int index)
        {
            return new ph
            {
                id = "generic_" + index,
                Text = new []{element.ToString(SaveOptions.DisableFormatting)}
            };
        }

        private static IEnumerable<object> CreateSpanElements(XElement spanElement, int index)
        {
            var items = new List<object>();

            // We need the Text attribute
            var text = spanElement.Attribute("Text");
            // A span without a Text attribute yields nothing, even if it has a Style, so it drops
            // out of the exported unit.
            if (text == null)
            {
                return items.ToArray();
            }

            var style = spanElement.Element("Style");
            // A styled span becomes style start, text group, style end, and all three share the
            // index. An unstyled span is only the text group.
            if (style != null)
            {
                // We need the style
                // Add the start tag
                var styleId = "span_" + index.ToString();
                var styleStartElement = new bpt
                {
                    id = styleId,
                    ctype = "x-style",
                    Text = new[] { style.ToString() }
                };
                var styleEndElement = new ept() { id = styleId };
                items.Add(styleStartElement);
                
                items.Add(CreateTextGroup(text.Value, index));
                items.Add(styleEndElement);
            }
            else
            {
                items.Add(CreateTextGroup(text.Value, index));
            }

            return items;
        }

        private static g CreateTextGroup(string text, int index)
        {
            return new g
            {
                id = "text_" + index.ToString(),
                ctype = "x-text",
                Items = new[] { text }
            };
        }
    }
}
