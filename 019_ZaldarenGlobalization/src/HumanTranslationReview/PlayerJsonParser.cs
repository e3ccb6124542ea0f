/*
 * Converts player JSON blocks into XML strings, either as a whole Document/Content tree of Block
 * elements or as Caption elements merged into existing Captions XML by cue index. ParseBlock
 * builds each block's XML: it adds any importData fragment, returns early for an empty-block
 * marker, and otherwise walks the spans, joining runs of unstyled spans into a single Span.
 * Caption tuples are sorted by index both in ParseBlocks and in MergeWithExistingCaptions, so the
 * i-th parsed caption pairs with the i-th smallest index.
 */
using System.Xml.Linq;
using Zaldaren.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    // This class is used to convert the player JSON to the text document XML format. In particular it
    // converts the cue texts to the caption XML format and the remaining text (see "importData" properties
    // in the JSON) is converted to the generic text document XML format.
    // Note that only the text content and the styles stored in "importData" are carried over from the JSON.
    public static class PlayerJsonParser
    {
        public const string ImportDataPropertyName = "importData";
        public const string ImportDataEmptyBlockPropertyName = "importDataEmptyBlock";

        public static string MapPlayerJsonToXmlDocument(JObject playerJson)
        {
            // Cast to object so that the array is passed as the params content of the Content
            // element. A JSON object without "blocks" fails here.
            var blockElements = playerJson["blocks"].Select(ParseBlock).Cast<object>().ToArray();
            var contentElement = new XElement("Content", blockElements);
            var documentElement = new XElement("Document",
                new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"),
                new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                contentElement
            );
            var xDocument = new XDocument(documentElement);
            return xDocument.ToString();
        }

        /// <summary>
        /// Each tuple pairs one cue's player JSON with its cue index. The existing captions XML
        /// supplies the captions that are not changed and the attributes that are kept.
        /// </summary>
        public static string MapPlayerJsonToCaptionsXml(List<(JObject, int)> playerJsonIntTuples,
            string existingCaptionsXml)
        {
            var captionElements = ParseBlocks(playerJsonIntTuples);
            var result = MergeWithExistingCaptions(existingCaptionsXml, captionElements, playerJsonIntTuples);
            return result;
        }

        private static string MergeWithExistingCaptions(string existingCaptionsXml, XElement[] newCaptionElements,
            List<(JObject, int)> playerJsonIntTuples)
        {
            if (string.IsNullOrEmpty(existingCaptionsXml))
            {
                throw new ArgumentException(
                    "Cannot merge captions: No existing captions data found for the target culture.",
                    nameof(existingCaptionsXml));
            }

            if (!ClosedCaptionsXmlHelper.IsCaptions(existingCaptionsXml))
            {
                throw new ArgumentException(
                    "Cannot merge captions: Existing data is not in valid captions XML format.",
                    nameof(existingCaptionsXml));
            }

            var existingDoc = XElement.Parse(existingCaptionsXml);
            var existingCaptionElements = existingDoc.Elements("Caption").ToList();
            var mergedCaptionsElements = new List<XElement>();

            // This uses the same ordering as ParseBlocks, so for indices 5 and 2 the sorted list
            // is 2, 5, and newCaptionElements[0] belongs to cue 2.
            var sortedTuples = playerJsonIntTuples.OrderBy(pair => pair.Item2).ToList();

            // Take guards against a length mismatch. Two tuples with the same index make
            // ToDictionary throw.
            var modifiedIndicesDict = sortedTuples
                .Take(Math.Min(sortedTuples.Count, newCaptionElements.Length))
                .Select((tuple, i) => new { Index = tuple.Item2, Element = newCaptionElements[i] })
                .ToDictionary(x => x.Index, x => x.Element);

            // Only existing positions are visited, so the output has as many captions as the
            // input, and indices at or beyond that count are dropped.
            for (var i = 0; i < existingCaptionElements.Count; i++)
            {
                var existingCaption = existingCaptionElements[i];
                if (modifiedIndicesDict.TryGetValue(i, out var modifiedCaption))
                {
                    // Content comes from the parsed cue while every attribute of the existing
                    // caption is copied over, so only the caption's children change.
                    var mergedCaption = new XElement("Caption", modifiedCaption.Elements());

                    foreach (var attr in existingCaption.Attributes())
                    {
                        mergedCaption.SetAttributeValue(attr.Name, attr.Value);
                    }

                    mergedCaptionsElements.Add(mergedCaption);
                }
                else
                {
                    mergedCaptionsElements.Add(existingCaption);
                }
            }

            return new XElement("Captions", mergedCaptionsElements).ToString();
        }

        private static XElement[] ParseBlocks(List<(JObject, int)> playerJsonIntTuples)
        {
            var captionElements = new List<XElement>();
            var sortedTuples = playerJsonIntTuples.OrderBy(pair => pair.Item2).ToList();

            foreach (var pair in sortedTuples)
            {
                var playerJsonObject = pair.Item1;
                var cueBlocks = playerJsonObject?["blocks"];
                // Only the first block of each cue becomes a caption.
                captionElements.Add(ToCaption(ParseBlock(cueBlocks[0])));
            }

            return captionElements.ToArray();
        }

        private static XElement ParseBlock(JToken blockToken)
        {
            var blockElement = new XElement("Block");

            var styleNode = blockToken?["style"];
            var importData = styleNode?[ImportDataPropertyName];
            // The importData string is parsed as an XML fragment and added to the block. Parsing
            // then continues, so the spans are still added after it.
            if (importData != null)
            {
                var importDataString = importData.Value<string>();
                if (importDataString != null)
                {
                    blockElement.Add(XElement.Parse(importDataString));
                }
            }

            // The empty-block marker returns a block with one line-break Span carrying the parsed
            // fragment and ignores any spans in the JSON.
            var importDataEmptyBlock = styleNode?[ImportDataEmptyBlockPropertyName];
            if (importDataEmptyBlock != null)
            {
                var importDataEmptyBlockString = importDataEmptyBlock.Value<string>();
                if (importDataEmptyBlockString != null)
                {
                    var spanElement = new XElement("Span");
                    spanElement.SetAttributeValue("Text", "\r\n");
                    spanElement.Add(XElement.Parse(importDataEmptyBlockString));
                    blockElement.Add(spanElement);
                    return blockElement;
                }
            }

            var spans = blockToken?["spans"];
            if (spans != null)
            {
                // Tracks the last Span actually added, so that merged text accumulates on it.
                XElement previousSpanElement = null;
                foreach (var spanToken in spans)
                {
                    // Check if we should merge with previous span
                    if (previousSpanElement != null && ShouldMergeSpans(previousSpanElement, spanToken))
                    {
                        MergeSpans(previousSpanElement, spanToken);
                    }
                    else
                    {
                        var spanElement = ParseSpan(spanToken, previousSpanElement);
                        blockElement.Add(spanElement);
                        previousSpanElement = spanElement;
                    }
                }
            }

            return blockElement;
        }

        private static XElement ParseSpan(JToken spanToken, XElement previousSpanElement = null)
        {
            var spanElement = new XElement("Span");

            // A missing text becomes an empty string.
            var text = spanToken["text"]?.Value<string>() ?? string.Empty;
            spanElement.SetAttributeValue("Text", text);

            var styleNode = spanToken["style"];
            var importData = styleNode?[ImportDataPropertyName];
            if (importData != null)
            {
                var importDataString = importData.Value<string>();
                if (importDataString != null)
                {
                    spanElement.Add(XElement.Parse(importDataString));
                    // Returning here skips the newline style copy, since the span already has its
                    // own styling.
                    return spanElement;
                }
            }

            // If this span only contains newlines and no styling (importData),
            // copy the style of the previous span
            if (previousSpanElement != null && !string.IsNullOrEmpty(text))
            {
                // For example, a "\r\n" span after a span with a Style child gets a copy of that
                // Style. The copy constructor leaves the previous span's element in place.
                var allChars = text.All(c => c == '\n' || c == '\r');
                if (allChars)
                {
                    var prevStyleElement = previousSpanElement.Element("Style");
                    if (prevStyleElement != null)
                    {
                        spanElement.Add(new XElement(prevStyleElement));
                    }
                }
            }

            return spanElement;
        }

        /// <summary>
        /// Merging happens only when neither span carries styling and the current text is not
        /// newline-only. For example, unstyled "Hello " then "world" become one Span "Hello world",
        /// and an empty text also merges.
        /// </summary>
        private static bool ShouldMergeSpans(XElement previousSpanElement, JToken spanToken)
        {
            var styleNode = spanToken["style"];
            var importData = styleNode?[ImportDataPropertyName];
            if (importData != null)
            {
                return false;
            }

            if (previousSpanElement.Element("Style") != null)
            {
                return false;
            }

            // Check if the text contains only newlines - if so, don't merge
            var text = spanToken["text"]?.Value<string>() ?? string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                var allChars = text.All(c => c == '\n' || c == '\r');
                if (allChars)
                {
                    return false;
                }
            }

            return true;
        }

        private static void MergeSpans(XElement previousSpanElement, JToken spanToken)
        {
            var previousText = previousSpanElement.Attribute("Text")?.Value ?? string.Empty;
            var currentText = spanToken["text"]?.Value<string>() ?? string.Empty;
            var mergedText = previousText + currentText;
            previousSpanElement.SetAttributeValue("Text", mergedText);
        }

        private static XElement ToCaption(XElement blockElement)
        {
            var captionElement = new XElement("Caption");
            // The Block wrapper is dropped and its children sit directly under Caption.
            captionElement.Add(blockElement.Elements());
            return captionElement;
        }
    }
}
