/*
 * Converts translation units to an HTML file for translation and applies a translated copy of that
 * file back to the units. Save adds one div per unit to the body of a fixed skeleton and tags it
 * with the unit's id, a group id and a data-type that picks one of three encodings: document
 * blocks and captions become p elements with spans, and any other unit becomes HTML-encoded text.
 * Style XML travels in data-style attributes, and ranges returned by the doNotTranslate callback
 * are wrapped in spans marked translate="no". Apply reads the body's children, matches each div to
 * a unit by id and rebuilds XML or plain text from it with ContentFromDiv and the span helpers. It
 * then stores that as the unit's target, and a unit that fails is logged and reported to the
 * loader while the loop goes on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using Zaldaren.CaseConversion;
using HtmlAgilityPack;
using System.IO;
using System.Text;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Enums;
using Zaldaren.Diagnostics;
using Zaldaren.Text;
using Zaldaren.Threading;
using System;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using System.Globalization;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Globalization.Internal
{
    /// <summary>
    /// All members are static and the only shared data are constants, so Save and Apply hold
    /// nothing between calls; the data-type values written on export must match the cases read back
    /// in ContentFromDiv.
    /// </summary>
    internal static class HtmlTranslationBuilder
    {
        #region Helpers

        /// <summary>
        /// Carries a whole Style element serialized as XML on a p or span so that formatting
        /// survives the trip through HTML; SpanWrapperFromDiv and AddBlockSpans parse it back.
        /// </summary>
        private const string DataStyleAttributeName = "data-style";
        /// <summary>
        /// Chooses how ContentFromDiv rebuilds a div, so its values are a contract between
        /// AddTranslationUnitData and the Apply path.
        /// </summary>
        private const string DataTypeAttributeName = "data-type";
        /// <summary>
        /// Written from the unit's JumpToContextId, or "unknown" when the path or id is null;
        /// nothing in Apply reads it.
        /// </summary>
        private const string DataGroupIdAttributeName = "data-group-id";

        /// <summary>
        /// Save appends divs into this body and SegmentNodesFromFile counts the body's child nodes
        /// on import, so any other node placed in the body would be counted as a segment.
        /// </summary>
        private const string HtmlDocBase =
            "<!DOCTYPE html>" +
            "<html>" +
                "<head><title>&nbsp;</title></head>" +
                "<body></body>" +
            "</html>";

        #endregion // Helpers
        #region Save

        /// <summary>
        /// charCount adds SourceText.Length for every unit, including document units, whose XML is
        /// not what gets counted. Progress is only reported when both progressData and progress are
        /// given, with a 1-based step: three units report 1/3, 2/3, then 3/3.
        /// </summary>
        public static void Save(
            string htmlFilePath, 
            CultureInfo targetCultureInfo,
            IEnumerable<ITranslationUnit> translationUnits, 
            out long charCount,
            Func<string, IEnumerable<Text.Range>> doNotTranslate = null,
            ThreadedWaitDialogProgressData progressData = null,
            IProgress<ThreadedWaitDialogProgressData>? progress = null)
        {
            charCount = 0;

            var templateDocument = new HtmlDocument();
            templateDocument.LoadHtml(HtmlDocBase);

            // The "//" XPath searches the whole document, so body is found however the skeleton
            // nests it.
            var documentNode = templateDocument.DocumentNode.SelectSingleNode("//html");
            var body = documentNode?.SelectSingleNode("//body");

            // Materialized once so the source is enumerated a single time and Count is known for
            // the progress totals.
            var units = translationUnits.ToList();
            for (var i = 0; i < units.Count; i++)
            {
                if (progressData != null && progress != null)
                {
                    // The with expression makes a new value carrying the updated step, which is
                    // then reported.
                    progressData = progressData with { CurrentStep = i + 1, TotalSteps = units.Count };
                    progress.Report(progressData);
                }

                var translationUnit = units[i];
                var div = templateDocument.CreateElement("div");
                // The div's id becomes the key that Apply uses to find this unit again.
                AddTranslationUnitData(div, translationUnit, doNotTranslate);
                body.AppendChild(div);
                charCount += translationUnit.SourceText.Length;
            }

            // UTF-8 here matches the encoding HtmlFromFile uses to load the translated file.
            templateDocument.Save(htmlFilePath, Encoding.UTF8);
        }

        /// <summary>
        /// Fills the div for one unit according to its format. Documents are read from
        /// SourceDocument as Block elements, captions are read from SourceText as Caption elements,
        /// and every other format is stored as encoded text that ContentFromDiv decodes back.
        /// </summary>
        private static void AddTranslationUnitData(
            HtmlNode div, 
            ITranslationUnit translationUnit,
            Func<string, IEnumerable<Text.Range>> doNotTranslate = null)
        {
            div.Id = translationUnit.Id;
            div.Attributes.Add(DataGroupIdAttributeName, translationUnit.Path?.JumpToContextId ?? "unknown");

            switch (translationUnit.TranslationUnitFormat)
            {
                case TranslationUnitFormat.Document:
                    {
                        div.Attributes.Add(DataTypeAttributeName, "Zaldaren:DocumentState");
                        AddDocument(div, translationUnit.SourceDocument, doNotTranslate, "Block");
                    }
                break;

                case TranslationUnitFormat.Captions:
                    {
                        div.Attributes.Add(DataTypeAttributeName, "Zaldaren:Captions");
                        AddDocument(div, translationUnit.SourceText, doNotTranslate, "Caption");
                    }
                break;

                default:
                    {
                        div.Attributes.Add(DataTypeAttributeName, "Zaldaren:PlainText");
                        // Encoding keeps characters such as '<' in the source from being read as
                        // markup, so the text round-trips through InnerHtml.
                        div.InnerHtml = HttpUtility.HtmlEncode(translationUnit.SourceText);
                    }
                break;
            }
        }

        /// <summary>
        /// Descendants finds the wrapping elements at any depth, and each becomes one p in document
        /// order. Within a wrapper only direct Span and Style children are used: a Span adds its
        /// text, a Style becomes the p's default data-style, and any other child is ignored.
        /// </summary>
        private static void AddDocument(
            HtmlNode div, 
            string documentXml, 
            Func<string, IEnumerable<Text.Range>> doNotTranslate, 
            string spanWrappingElementTag)
        {
            var doc = XDocument.Parse(documentXml);
            // Each top-level element must be a container for text spans
            // e.g. <Document> <Block|Caption>...</Block|Caption> -or- <Captions> <Caption/> </Captions>
            foreach (var block in doc.Descendants(spanWrappingElementTag))
            {
                // add a paragraph to house the block contents
                var blockSpan = HtmlNode.CreateNode("<p></p>");
                div.ChildNodes.Add(blockSpan);
                // get each top-level child of block/caption element (child text spans and style element)
                foreach (var p in block.Elements())
                {
                    if (p.Name.LocalName == "Span")
                    {
                        // The text is encoded before "\r" is replaced, so the inserted <br> stays
                        // markup while the text itself stays escaped; on import each br node
                        // becomes a "\r" span again.
                        var text = HttpUtility.HtmlEncode(p.Attribute("Text")?.Value ?? "");
                        text = text.Replace("\r", "<br>");

                        // Might have a style element
                        var style = p.Elements("Style").FirstOrDefault();
                        // The callback sees the encoded text including any <br>, so the ranges it
                        // returns are offsets into that string; it is not called when the text is
                        // empty or no callback was given.
                        var noTranslateRanges = doNotTranslate != null && !string.IsNullOrEmpty(text)
                           ? doNotTranslate(text)
                           : Array.Empty<Text.Range>();

                        if (style == null)
                        {
                            if (!string.IsNullOrEmpty(text))
                            {
                                // Unstyled spans are appended straight into the p as markup, so
                                // neighbouring ones run together; on import they come back as
                                // separate text nodes and ConsolidateBlockSpans joins them again.
                                blockSpan.InnerHtml += NoTranslateTextHtml(text, noTranslateRanges);
                            }
                        }
                        else
                        {
                            // add a span to house this span
                            var styleSpan = HtmlNode.CreateNode("<span></span>");
                            blockSpan.ChildNodes.Add(styleSpan);

                            // The Style element is stored unformatted on one line; the attribute
                            // writer escapes its quotes and brackets, and the import side
                            // HTML-decodes it before parsing.
                            var styleHtml = style.ToString(SaveOptions.DisableFormatting);
                            styleSpan.Attributes.Add(DataStyleAttributeName, styleHtml);

                            if (!string.IsNullOrEmpty(text))
                            {
                                styleSpan.InnerHtml = NoTranslateTextHtml(text, noTranslateRanges);
                            }
                        }
                    }
                    else if (p.Name.LocalName == "Style")
                    {
                        // A Style directly under the wrapper is the block's default style, which
                        // SpanWrapperFromDiv restores as the first element of the rebuilt block.
                        blockSpan.Attributes.Add(DataStyleAttributeName, p.ToString(SaveOptions.DisableFormatting));
                    }
                }
            }
        }

        /// <summary>
        /// Walks the ranges in order, copying each gap verbatim and wrapping each range in a span
        /// with translate="no". The ranges must be sorted, non-overlapping and inside the text,
        /// with an exclusive End, or Substring throws. For example, "Hello World" with range [6,11)
        /// gives "Hello " followed by a no-translate span holding "World", and nothing is left over
        /// because 11 equals the length.
        /// </summary>
        internal static string NoTranslateTextHtml(string text, IEnumerable<Text.Range> noTranslateRanges)
        {
            var html = "";
            // Starting from an empty range at 0 makes the first gap begin at the start of the
            // text, and with no ranges the whole text is returned unchanged.
            var last = new Text.Range(0, 0);
            foreach (var range in noTranslateRanges)
            {
                // A range that begins where the previous one ended has no gap, so nothing is
                // copied before it.
                if (range.Begin > last.End)
                {
                    html += text.Substring(last.End, range.Begin - last.End);
                }

                var noTranslateSpan = HtmlNode.CreateNode("<span></span>");
                noTranslateSpan.InnerHtml = text.Substring(range.Begin, range.End - range.Begin);
                noTranslateSpan.Attributes.Add("translate", "no");
                html += noTranslateSpan.OuterHtml;
                last = range;
            }

            if (last.End < text.Length)
            {
                html += text.Substring(last.End);
            }

            return html;
        }

        #endregion

        #region Apply

        /// <summary>
        /// Returns how many units had a target set. Divs with no matching unit, units skipped as up
        /// to date and units that failed are not counted.
        /// </summary>
        public static int Apply(
            string projectId,
            string htmlFilePath, 
            CultureInfo sourceCultureInfo,
            CultureInfo targetCultureInfo,
            ITranslationLoader translationLoader,
            IEnumerable<ITranslationUnit> translationUnits,
            Dictionary<ITranslationUnit, string> sourceCheckSums,
            bool updateOnly,
            int sourceSegmentCount)
        {
            var keyEqualityComparer = new KeyEqualityComparer<ITranslationUnit>(unit => unit.Id);
            // Distinct keeps the first unit for each Id, so ToDictionary cannot fail on duplicate
            // ids.
            var translationUnitMap = translationUnits.Distinct(keyEqualityComparer).ToDictionary(unit => unit.Id);

            int applyCount = 0;
            // html should mirror the same document translation units come from, no need to check for existence first.
            var childNodes = SegmentNodesFromFile(htmlFilePath);

            // A count mismatch is only reported in the background without waiting; the import
            // still goes ahead.
            if (sourceSegmentCount != childNodes.Count)
            {
                Instances.ErrorReporter.SendSilentlyAsync(new TranslationException(
                    $"HtmlTranslationBuilder: Segment count mismatch for Project : {projectId} Source : {sourceSegmentCount} Target : {childNodes.Count}")
                ).Forget();
            }
            foreach (var div in childNodes)
            {
                ITranslationUnit translationUnit = null;
                string content = null;
                try
                {
                    // Find the translation unit
                    if (!translationUnitMap.TryGetValue(div.Id, out translationUnit))
                    {
                        // A div whose id matches no unit is skipped silently.
                        continue;
                    }
                    if (div.InnerHtml == null)
                        throw new TranslationException("HtmlTranslationBuilder.Apply: InnerHtml is null");

                    // Convert the translation div into the serializable content
                    content = ContentFromDiv(div);
                    // With the feature on, targets are set per culture together with the source
                    // checksum; with it off, the plain TargetDocument and TargetText properties
                    // are set.
                    if (FeatureExtensions.IsAvailable(Features.AiCourseTranslation))
                    {
                        // Get checksum of the source text or document that was previously locked at
                        // the time of export as the translation source
                        string sourceCheckSum = null;
                        {
                            // A unit that is missing from sourceCheckSums makes this indexer
                            // throw, and the catch below then reports it as a failed unit.
                            sourceCheckSum = sourceCheckSums[translationUnit];
                        }

                        // If only translating new and untranslated units, see if this has changed since any
                        // target translation exists to update
                        if (updateOnly && !string.IsNullOrEmpty(sourceCheckSum) && !translationUnit.ShouldBeTranslatedForCulture(targetCultureInfo, sourceCheckSum))
                        {
                            // Gracefully skip since we're already up-to-date (we don't expected
                            // exported updated-only translation files to have content skipped.
                            continue;
                        }

                        // Apply the translation
                        if (translationUnit.TranslationUnitFormat == TranslationUnitFormat.Document)
                        {
                            // A null culture counts as left-to-right. The direction is only
                            // rewritten when the two differ, for example an English source with an
                            // Arabic target gives RightToLeft.
                            bool targetIsRightToLeft = targetCultureInfo?.TextInfo.IsRightToLeft ?? false;
                            bool sourceIsRightToLeft = sourceCultureInfo?.TextInfo.IsRightToLeft ?? false;
                            // Set the direction on the root document if the reading direction has changed.
                            if (targetIsRightToLeft != sourceIsRightToLeft) 
                            {
                                content = DocumentStateHelper.ApplyTextDirection(content,
                                    targetIsRightToLeft
                                        ? Zaldaren.DataModel.Enums.FlowDirection.RightToLeft
                                        : Zaldaren.DataModel.Enums.FlowDirection.LeftToRight);
                            }
                            
                            translationUnit.SetTargetDocumentForCulture(targetCultureInfo, content, sourceCheckSum);
                        }
                        else
                        {
                            translationUnit.SetTargetTextForCulture(targetCultureInfo, content, sourceCheckSum);
                        }

                        applyCount++;
                    }
                    else
                    {
                        // Apply the translation
                        if (translationUnit.TranslationUnitFormat == TranslationUnitFormat.Document)
                        {
                            translationUnit.TargetDocument = content;
                        }
                        else
                        {
                            translationUnit.TargetText = content;
                        }
                        applyCount++;
                    }
                }
                catch (Exception ex)
                {
                    // The log entry holds the full content, while the reported exception leaves it
                    // out and carries only the project and language.
                    var cultureName = targetCultureInfo?.Name ?? "(unknown)";
                    var errorDetail = $"HtmlTranslationBuilder: Failed to apply translation unit for Project : {projectId} Language : {cultureName} Content : {content ?? "(unknown)"}";
                    Loggers.Translation.LogCritical("{ErrorDetails} with Exception: {Exception}", errorDetail, ex);
                    var error = new Exception($"HtmlTranslationBuilder: Failed to apply translation unit for Project : {projectId} Language : {cultureName}", ex);
                    Instances.ErrorReporter.SendSilentlyAsync(error).Forget();
                    // The display name falls back to a localized placeholder when there is no unit
                    // or its name is empty, so the loader always gets a readable message.
                    var name = (translationUnit != null ? translationUnit.DisplayName : null);
                    if (string.IsNullOrEmpty(name))
                        name = Zaldaren.Globalization.Properties.Resources.UnknownTranslationUnit;

                    string message = String.Format(Zaldaren.Globalization.Properties.Resources.FailedToApplyTranslationToX, name) +
                                    Environment.NewLine + ex.Message;
                    // Recording the error and carrying on lets the rest of the file still apply
                    // after one unit fails.
                    translationLoader.AddError(message);
                }
            }
            return applyCount;
        }

        /// <summary>
        /// Only an IOException is wrapped in a TranslationException with the file path; other load
        /// failures propagate unchanged.
        /// </summary>
        private static HtmlDocument HtmlFromFile(string htmlFilePath)
        {
            var doc = new HtmlDocument();
            try
            {
                doc.Load(htmlFilePath, Encoding.UTF8);
            }
            catch (IOException e)
            {
                throw new TranslationException(string.Format(Zaldaren.Resources.Properties.Resources.OpenFailureFormat, htmlFilePath), e);
            }
            return doc;
        }

        /// <summary>
        /// Every child node of body counts as a segment, and the result is null when the file has
        /// no html or body element.
        /// </summary>
        private static HtmlNodeCollection SegmentNodesFromFile(string htmlFilePath)
        {
            var body = HtmlFromFile(htmlFilePath).DocumentNode
                        .SelectSingleNode("//html")?
                        .SelectSingleNode("//body");
            return body?.ChildNodes;
        }
        
        public static int SegmentCountFromFile(string htmlFilePath) => SegmentNodesFromFile(htmlFilePath).Count;

        /// <summary>
        /// Rebuilds the unit's serialized content from a div according to its data-type. A div with
        /// no data-type attribute fails at the Value access, and an unknown value reaches the throw
        /// at the end.
        /// </summary>
        private static string ContentFromDiv(HtmlNode div)
        {
            switch (div.Attributes[DataTypeAttributeName].Value)
            {
                case "Zaldaren:DocumentState":
                {
                    var xsd = XNamespace.Get("http://www.w3.org/2001/XMLSchema");
                    var xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
                    // The document root gets xsd and xsi namespace declarations and wraps the
                    // rebuilt Block elements in a Content element.
                    return new XDocument(
                               new XElement("Document",
                                  new XAttribute(XNamespace.Xmlns + "xsd", xsd.NamespaceName),
                                  new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                                  new XElement("Content", SpanWrapperFromDiv(div, "Block")))
                               ).ToString();
                }
                case "Zaldaren:Captions":
                {
                    return new XDocument(
                               new XElement("Captions", SpanWrapperFromDiv(div, "Caption")))
                               .ToString();
                }
                case "Zaldaren:PlainText":
                {
                    // Plain text was HTML-encoded on export, so decoding it here restores the
                    // original text.
                    return HttpUtility.HtmlDecode(div.InnerHtml);
                }
            }

            throw new Exception("Invalid 'data-type' on translated div");
        }

        /// <summary>
        /// Builds one wrapping element for each p that is a direct child of the div. Each one holds
        /// the block's default Style first and then its spans. In a Block every p except the last
        /// gets a trailing "\n", so a div with three p elements gives two blocks ending in a
        /// newline and a last one without.
        /// </summary>
        private static object[] SpanWrapperFromDiv(HtmlNode div, string spanWrappingElementTag)
        {
            var list = new List<object>();
            // This is the last p element; it gets no trailing newline.
            var lastBlock = div.Elements("p").LastOrDefault();

            foreach (var p in div.Elements("p"))
            {
                // block default style
                var attr = p.Attributes[DataStyleAttributeName]?.Value ?? "<Style />";
                // HTML-decoding turns any entity references left in the attribute value back into
                // XML characters before parsing.
                var attrDecoded = HttpUtility.HtmlDecode(attr);
                var defaultStyleElement = XElement.Parse(attrDecoded);
                var styleElements = new List<XElement>() { defaultStyleElement };
                // Starts with no inherited styles; the keys are attribute names, so the Style
                // built for each span lists them in sorted order.
                var parentStyles = new SortedDictionary<string, string>();

                AddBlockSpans(styleElements, p, parentStyles, spanWrappingElementTag == "Caption");
                ConsolidateBlockSpans(styleElements);
                if (p != lastBlock && (spanWrappingElementTag == "Block"))
                {
                    AddTrailingBlockSpanNewline(styleElements);
                }
                var element = new XElement(spanWrappingElementTag, styleElements);
                list.Add(element);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Flattens nested HTML into a flat list of Span elements. A span's data-style attributes
        /// are added to those inherited from its parents, and each text node or br becomes a Span
        /// that carries the merged set. No-translate spans have no data-style, so their text simply
        /// inherits the surrounding style. Any other element is skipped along with its content. For
        /// example, a span styled Bold='true' holding "Hi" and then a br gives a Span "Hi" and a
        /// Span "\r", both with Style Bold='true'.
        /// </summary>
        private static void AddBlockSpans(
            List<XElement> blockSpans,
            HtmlNode pOrSpan,
            SortedDictionary<string, string> parentStyles,
            bool isCaption)
        {
            foreach (var child in pOrSpan.ChildNodes)
            {
                string dataStyleValue;
                switch (child.Name)
                {
                    // It's a span and should include data style.
                    case "span":
                        dataStyleValue = child.Attributes[DataStyleAttributeName]?.Value; 
                        dataStyleValue ??= ""; 
                        break;
                    // No need to include style, since it's a newline or a text.
                    case "br":
                    case "#text":
                        if (child.Name == "br")
                        {
                            // "\r" restores the line break that export turned into a br element.
                            dataStyleValue = "\r";
                        }
                        else
                        {
                            // Empty text nodes add no Span, so they cannot leave empty fragments
                            // in the block.
                            if (string.IsNullOrEmpty(child.InnerText))
                            {
                                continue;
                            }
                            dataStyleValue = HttpUtility.HtmlDecode(child.InnerText);
                            if (isCaption)
                            {
                                // Only caption text goes through the caption fix-up; block text is
                                // kept as decoded.
                                dataStyleValue = ClosedCaptionsXmlHelper.FixCaptionText(dataStyleValue);
                            }
                        }
                        {
                            var blockSpanElement = new XElement("Span");
                            blockSpanElement.SetAttributeValue("Text", dataStyleValue);
                            if (parentStyles.Count > 0)
                            {
                                var parentStyleElement = new XElement("Style");
                                foreach (var style in parentStyles)
                                {
                                    parentStyleElement.SetAttributeValue(style.Key, style.Value);
                                }
                                blockSpanElement.Add(parentStyleElement);
                            }
                            blockSpans.Add(blockSpanElement);
                        }
                        continue; 
                    default:
                        continue;
                }
                // A second decode covers style values that were entity-encoded twice on their way
                // through HTML.
                var decoded = HttpUtility.HtmlDecode(dataStyleValue);
                if (string.IsNullOrWhiteSpace(decoded))
                {
                    // no style - process any sub-spans with the parent styles
                    AddBlockSpans(blockSpans, child, parentStyles, isCaption);
                }
                else
                {
                    // add to parent styles
                    var styles = new SortedDictionary<string, string>(parentStyles);
                    var styleElement = XElement.Parse(decoded);
                    foreach (var attribute in styleElement.Attributes())
                    {
                        styles[attribute.Name.ToString()] = attribute.Value;
                    }
                    AddBlockSpans(blockSpans, child, styles, isCaption);
                }
            }
        }

        /// <summary>
        /// Walks backwards and merges each span into the one before it when CompareTextSpans
        /// allows, so a run collapses into its first span and RemoveAt never shifts an index still
        /// to be visited. For example, unstyled "a","b","c" become "bc" at i=2 and then "abc" at
        /// i=1. Index 0, the default Style, is never merged.
        /// </summary>
        private static void ConsolidateBlockSpans(List<XElement> spans)
        {
            for (var i = spans.Count - 1; i > 0; i--)
            {
                var curSpan = spans[i];
                var lastSpan = spans[i - 1];
                if (CompareTextSpans(curSpan, lastSpan))
                {
                    var lastText = (lastSpan.Attribute("Text")?.Value ?? "") +
                                   (curSpan.Attribute("Text")?.Value ?? "");
                    lastSpan.SetAttributeValue("Text", lastText);
                    spans.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Spans can be merged only if both have nothing but a Text attribute and either both have
        /// no children or both have a single Style with equal attributes.
        /// </summary>
        private static bool CompareTextSpans(XElement span1, XElement span2)
        {
            if (!IsCommonTextSpan(span1) || !IsCommonTextSpan(span2))
            {
                return false;
            }

            // Compare style elements
            var children1 = span1.Elements().ToList();
            var children2 = span2.Elements().ToList();

            // Spans don't have the same elements (either span id or style with attributes)
            if (children1.Count != children2.Count)
            {
                return false;
            }

            // can't have more than <Span><Style> which needs to be comparing for consolidation
            if (children1.Count > 1)
            {
                return false;
            }

            // fine if there are no children
            if (children1.Count < 1)
            {
                return true;
            }

            // child1 must be Style
            if (children1[0].Name != "Style" || children2[0].Name != "Style")
            {
                return false;
            }
            
            // now compare the source attributes
            return CompareAttributes(children1[0].Attributes(), children2[0].Attributes());
        }

        /// <summary>
        /// Rejects the leading Style element and any span with attributes other than Text.
        /// </summary>
        private static bool IsCommonTextSpan(XElement span)
        {
            return 
                span.Name == "Span" && 
                span.Attributes().Count() == 1 && 
                span.HasAttribute("Text");
        }

        private static bool CompareAttributes(IEnumerable<XAttribute> attributes1, IEnumerable<XAttribute> attributes2)
        {
            // Sorting by name makes the comparison ignore attribute order, so Bold then Size
            // matches Size then Bold.
            var attrs1 = attributes1.OrderBy(attribute => attribute.Name.ToString()).ToList();
            var attrs2 = attributes2.OrderBy(attribute => attribute.Name.ToString()).ToList();

            if (attrs1.Count() != attrs2.Count())
            {
                return false;
            }

            for (var i = 0; i < attrs1.Count(); i++)
            {
                var attr1 = attrs1[i];
                var attr2 = attrs2[i];
                if (attr1.Name != attr2.Name || attr1.Value != attr2.Value)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only a last element that is a Span gets the newline, and only if its text does not
        /// already end with "\n"; a block holding just its default Style is left alone.
        /// </summary>
        private static void AddTrailingBlockSpanNewline(List<XElement> blockSpans)
        {
            // Add \n since contentEditable strips the last trailing newline.
            if (blockSpans.Count > 0)
            {
                var last = blockSpans[blockSpans.Count - 1];
                if (last.Name == "Span")
                {
                    var lastText = last.Attribute("Text")?.Value ?? "";
                    if (!lastText.EndsWith("\n"))
                    {
                        last.SetAttributeValue("Text", lastText + "\n");
                    }
                }
            }
        }

        #endregion // Apply
    }
}
