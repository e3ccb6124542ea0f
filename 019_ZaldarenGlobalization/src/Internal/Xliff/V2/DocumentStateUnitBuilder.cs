/*
 * Builds an XLIFF 2.0 unit from an XML document state. The unit has a single segment, and each
 * Block in it becomes a spanning code. Span styles and other unknown elements are moved into the
 * unit's original data and referenced by id. A shared counter numbers blocks, spans and generic
 * codes, so data ids and code ids never collide within one unit. UnitParser reverses this by
 * reading the id prefixes block_, span_ and generic_.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Zaldaren.Text;

using Localization.Xliff.OM.Core;

namespace Zaldaren.Globalization.Internal.Xliff.V2
{
    using Segment = global::Localization.Xliff.OM.Core.Segment;

    internal static class DocumentStateUnitBuilder
    {
        public static Unit Create(string translationUnitId, string sourceState, XliffVersion xliffVersion)
        {
            var unit = new Unit(translationUnitId) 
            { 
                OriginalData = new OriginalData(), 
                CanResegment = false, 
                Type = "Zaldaren:DocumentState" 
            };
            unit.Resources.Add(CreateSegment(sourceState, unit));
            // If no span had a style and no generic element was found, the original data is
            // removed, so the unit carries no empty original-data element.
            if (unit.OriginalData.HasData == false)
            {
                unit.OriginalData = null;
            }
            return unit;
        }

        private static Segment CreateSegment(string sourceState, Unit unit)
        {
            // The counter lives here and is passed by ref, so the numbering runs on through every
            // block of the document.
            var index = 0;
            return new Segment
            {
                CanResegment = false,
                Source = AddText(new Source(), sourceState, unit, ref index)
            };
        }

        /// <summary>
        /// Example: a Block holding a styled Span and an Image yields block_0, then span_1 with
        /// original data span_1 as its start reference, then generic_2 with data generic_2.
        /// </summary>
        private static T AddText<T>(T resourceString, string documentState, Unit unit, ref int index)
            where T : ResourceString
        {
            foreach (var block in XDocument.Parse(documentState).Descendants("Block"))
            {
                var blockElement = new SpanningCode("block_" + index++);

                foreach (var element in block.Elements())
                {
                    if (element.Name.LocalName.Equals("Span", StringComparison.Ordinal))
                    {
                        var spanElement = new SpanningCode("span_" + index++);
                        
                        // The original data holds the style
                        var originalDataId = spanElement.Id;
                        // The style XML is stored under the span's own id, and DataReferenceStart
                        // points to it. Unstyled spans get no data entry.
                        if (TryGetSpanStyleXmlText(element, out var spanStyleXmlText))
                        {
                            unit.OriginalData.AddData(originalDataId, spanStyleXmlText);
                            spanElement.DataReferenceStart = originalDataId;
                        }

                        // Text in the attribute
                        var text = element.Attribute("Text");
                        // Unlike the 1.2 exporter, a span without a Text attribute is still
                        // emitted, as an empty spanning code.
                        if (text != null)
                        {
                            spanElement.Text.Add(new PlainText(text.Value));
                        }

                        blockElement.Text.Add(spanElement);
                    }
                    else
                    {
                        // The standalone code id and its data reference are the same string.
                        // UnitParser relies on the generic_ prefix to restore the element's XML.
                        var dataId = $"generic_{index++}";
                        unit.OriginalData.AddData(dataId, element.ToString(SaveOptions.DisableFormatting));
                        blockElement.Text.Add(new StandaloneCode(dataId) { DataReference = dataId });
                    }
                }

                resourceString.Text.Add(blockElement);
            }

            return resourceString;
        }

        /// <summary>
        /// Splits text into plain text and non-translatable marked spans. Ranges must be in
        /// ascending order, must not overlap and must lie within the text, with End exclusive.
        /// Example: "Hello World" with range [6,11) gives PlainText "Hello ", then mrk_N "World",
        /// and no trailing text.
        /// </summary>
        internal static void CreateAndAddResourceStringContents(IList<ResourceStringContent> list, string text, IEnumerable<Text.Range> rangesToMark, ref int index)
        {
            var lastRange = new Text.Range(0, 0);

            foreach (var range in rangesToMark)
            {
                // Text between the previous range and this one is emitted as plain text. Adjacent
                // ranges produce no empty piece.
                if (range.Begin > lastRange.End)
                {
                    list.Add(new PlainText(text.Substring(lastRange.End, range.Begin - lastRange.End)));
                }

                var rangeText = text.Substring(range.Begin, range.End - range.Begin);

                var span = new MarkedSpan($"mrk_{index++}") { Translate = false };
                span.Text.Add(new PlainText(rangeText));
                list.Add(span);

                lastRange = range;
            }

            // The tail after the last range is added. An empty range list makes the whole text a
            // single PlainText.
            if (lastRange.End < text.Length)
            {
                list.Add(new PlainText(text.Substring(lastRange.End)));
            }
        }

        /// <summary>
        /// Only the first Style child is used. It is serialized without formatting so the stored
        /// data stays compact.
        /// </summary>
        private static bool TryGetSpanStyleXmlText(XElement spanElement, out string? spanStyleXmlText)
        {
            var styleElement = spanElement.Elements("Style").FirstOrDefault();
            spanStyleXmlText = styleElement?.ToString(SaveOptions.DisableFormatting);
            return styleElement != null;
        }
    }
}
