/*
 * Converts translation units to an HTML interchange file and applies the translated HTML back onto
 * the units, and also converts player-string XML to and from the same HTML form. On export, Save
 * or CreateDocument/AddTranslationUnit/SaveDocument write one div per unit into a fixed HTML
 * skeleton. Repeated style XML is stored once as a hashed storyline-style element that spans and
 * paragraphs refer to by id. On import, Apply reads the divs back and matches each div id to the
 * lookup returned by Save. It rebuilds document XML through the shared style cache and checks that
 * neither source nor target changed since export before setting the target. The style ids written
 * by the AddStyle closure are what the GetStyle closure later resolves, so both sides depend on
 * the storyline element inside the body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using Zaldaren.Globalization.Internal;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Threading;
using Zaldaren.Translation;
using HtmlAgilityPack;
using Microsoft.Extensions.Logging;
using System.Xml.Linq;
using Properties = Zaldaren.Globalization.Properties;

namespace Zaldaren.Globalization
{
    public static class HtmlTranslationBuilder
    {
        /// <summary>
        /// Holds the id of a deduplicated style; set on a p (block style) or span (span style) and
        /// resolved back through the storyline on import.
        /// </summary>
        private const string DataStyleIdAttributeName = "data-style-id";
        private const string DataTypeAttributeName = "data-type";
        private const string DataGroupIdAttributeName = "data-group-id";
        private const string DataValueAttributeName = "data-value";
        private const string TranslateAttributeName = "translate";
        /// <summary>
        /// Container inside the body for the storyline-style elements; marked translate="no" in the
        /// skeleton.
        /// </summary>
        private const string StorylineTag = "storyline";
        private const string StorylineStyleTag = "storyline-style";

        /// <summary>
        /// Skeleton shared by the unit export and the player-string builders; the storyline element
        /// must stay inside body because the import path looks for it under html/body.
        /// </summary>
        private const string HtmlDocBase =
            "<!DOCTYPE html><html><head><title>&nbsp;</title></head><body><storyline translate=\"no\"></storyline></body></html>";

        /// <summary>
        /// Used for the optional meta element that records the storyline version in the head.
        /// </summary>
        private const string MetaNameAttributeName = "name";
        private const string MetaContentAttributeName = "content";
        private const string MetaStorylineVersionName = "storyline-version";

        /// <summary>
        /// Builds the unit lookup, appends one div per entry, reports progress per unit when both
        /// progress arguments are given, and writes the file; the returned lookup is the id-to-unit
        /// map that Apply needs later to match divs.
        /// </summary>
        public static Dictionary<string, ITranslationTextUnit> Save(TranslationTarget target, string htmlFilePath,
           IEnumerable<ITranslationTextUnit> translationUnits, string storylineVersion, CancellationToken ct = default,
           Func<string, IEnumerable<Text.Range>> doNotTranslate = null,
           ThreadedWaitDialogProgressData progressData = null, IProgress<ThreadedWaitDialogProgressData> progress = null)
        {
            if (htmlFilePath == null)
            {
                throw new ArgumentNullException(nameof(htmlFilePath));
            }

            if (translationUnits == null)
            {
                throw new ArgumentNullException(nameof(translationUnits));
            }

            // The document carries its own AddStyle closure, so styles are deduplicated across all
            // units written into this one file.
            var document = CreateDocument(storylineVersion);

            // Ids that are null or repeated are either dropped (HTML target) or replaced by a
            // random key (AI target), so the number of divs can be lower than the number of input
            // units.
            var translationUnitLookup = GetTranslationUnitLookup(target, translationUnits, ct);


            var count = 0;
            foreach (var kv in translationUnitLookup)
            {
                ct.ThrowIfCancellationRequested();
                count++;
                if (progressData != null && progress != null)
                {
                    // The record copy is reassigned so each report carries the current step; e.g.
                    // the third of ten entries reports CurrentStep 3, TotalSteps 10.
                    progressData = progressData with
                    {
                        CurrentStep = count,
                        TotalSteps = translationUnitLookup.Count
                    };
                    progress.Report(progressData);
                }
                AddTranslationUnit(document, kv.Key, kv.Value, doNotTranslate);
            }

            // A cancellation after the last unit still stops before any file is written.
            ct.ThrowIfCancellationRequested();
            SaveDocument(document, htmlFilePath);

            return translationUnitLookup;
        }

        /// <summary>
        /// Parses the skeleton, optionally adds a meta name="storyline-version" element to the
        /// head, and wraps the document, its body and a new style-dedup closure bound to the
        /// storyline node.
        /// </summary>
        public static HtmlTranslationDocument CreateDocument(string storylineVersion)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(HtmlDocBase);

            // An empty or null version leaves the head without the meta element.
            if (!string.IsNullOrEmpty(storylineVersion))
            {
                var htmlNode = htmlDoc.DocumentNode.SelectSingleNode("//html")?.SelectSingleNode("//head");
                var metaNode = HtmlNode.CreateNode("<meta/>");
                metaNode.Attributes.Add(MetaNameAttributeName, MetaStorylineVersionName);
                metaNode.Attributes.Add(MetaContentAttributeName, storylineVersion);
                htmlNode?.AppendChild(metaNode);
            }

            // The "//body" and "//storyline" paths are absolute XPath, so they search the whole
            // document rather than only the node they are called on.
            var body = htmlDoc.DocumentNode.SelectSingleNode("//html")?.SelectSingleNode("//body");
            var storyline = body.SelectSingleNode("//storyline");
            return new HtmlTranslationDocument(htmlDoc, body, BuildAddStyle(htmlDoc, storyline));
        }

        /// <summary>
        /// Appends one div for the unit to the body; the id given here becomes the div id that
        /// Apply looks up, so it must match the key used in the lookup passed to Apply.
        /// </summary>
        public static void AddTranslationUnit(HtmlTranslationDocument document, string translationUnitId, ITranslationTextUnit translationUnit, Func<string, IEnumerable<Text.Range>> doNotTranslate = null)
        {
            var divNode = document.Document.CreateElement("div");
            AddTranslationUnitData(divNode, translationUnitId, translationUnit, doNotTranslate, document.AddStyle);
            document.Body.AppendChild(divNode);
        }

        /// <summary>
        /// Writes the document as UTF-8 to the given path, overwriting any existing file.
        /// </summary>
        public static void SaveDocument(HtmlTranslationDocument document, string htmlFilePath)
        {
            if (htmlFilePath == null)
            {
                throw new ArgumentNullException(nameof(htmlFilePath));
            }

            document.Document.Save(htmlFilePath, Encoding.UTF8);
        }

        /// <summary>
        /// Returns the unit's PathTranslationId when it is non-null and not already used in the
        /// lookup; otherwise it reports the problem silently and returns null for non-AI targets or
        /// a fresh unique key for the AI target.
        /// </summary>
        public static string GetTranslationUnitId(TranslationTarget target, ITranslationTextUnit translationUnit, IReadOnlyDictionary<string, ITranslationTextUnit> translationUnitLookup)
        {
            var translationUnitId = translationUnit.Path?.PathTranslationId;
            // Example: two units sharing id "A": the first gets "A"; the second hits the report
            // and is skipped for HTML or gets a random key for AI.
            if (translationUnitId != null && !translationUnitLookup.ContainsKey(translationUnitId))
            {
                return translationUnitId;
            }

            var exception = new Exception("HtmlTranslationBuilder: Duplicate or null translation id ")
            {
                Data =
                {
                    ["translationUnitId"] = translationUnitId,
                    ["translationUnit"] = translationUnit.ToString()
                }
            };
            Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();

            // A null result tells GetTranslationUnitLookup to leave the unit out.
            if (target != TranslationTarget.Ai)
            {
                return null;
            }

            //Duplicate or null translationUnitId, just use some random Id
            return CommonUtils.GetUniqueKey();
        }

        /// <summary>
        /// Throws for any target other than AI or HTML, then assigns ids in input order, checking
        /// each candidate against the ids already taken.
        /// </summary>
        public static Dictionary<string, ITranslationTextUnit> GetTranslationUnitLookup(TranslationTarget target,
            IEnumerable<ITranslationTextUnit> translationUnits, CancellationToken ct = default)
        {
            if (target != TranslationTarget.Ai && target != TranslationTarget.Html)
            {
                throw new ArgumentOutOfRangeException(nameof(target), "Only AI or HTML targets are allowed.");
            }

            var lookup = new Dictionary<string, ITranslationTextUnit>();
            foreach (var translationUnit in translationUnits)
            {
                ct.ThrowIfCancellationRequested();
                // The lookup under construction is passed in, so duplicate detection sees every
                // earlier unit.
                var id = GetTranslationUnitId(target, translationUnit, lookup);
                if (id != null)
                {
                    lookup[id] = translationUnit;
                }
            }

            return lookup;
        }

        // Strategy: Unify (dedupe) style xml strings before adding them to Xliff. Translation providers/platforms handling these elements
        // in different ways. Unifying these allow the Editor to properly update the document.
        // Params: htmlDocument and storyline node

        private static Func<XElement, string> BuildAddStyle(HtmlDocument htmlDoc, HtmlNode storyline)
        {
            // One set per document, captured by the closure, records which style ids already have
            // a storyline-style element.
            var addedStyleIds = new HashSet<string>(StringComparer.Ordinal);
            return styleElement => AddStyle(styleElement, htmlDoc, storyline, addedStyleIds);
        }

        /// <summary>
        /// Hashes the unformatted style XML to an id, writes the HTML-encoded XML as a
        /// storyline-style element the first time that id is seen, and returns the id in every
        /// case.
        /// </summary>
        private static string AddStyle(XElement styleElement, HtmlDocument htmlDoc, HtmlNode storyline, HashSet<string> addedStyleIds)
        {
            // Formatting is disabled so that equal styles serialize to the same string and hash to
            // the same id.
            var styleString = styleElement.ToString(SaveOptions.DisableFormatting);
            var styleId = HashText(styleString);
            // HashSet.Add returns false for a repeat, e.g. a second span with an identical Style
            // element reuses the id without adding another element.
            if (addedStyleIds.Add(styleId))
            {
                var storylineStyle = htmlDoc.CreateElement(StorylineStyleTag);
                // The XML is encoded so it survives as an attribute value and is decoded again in
                // GetStyle.
                storylineStyle.Attributes.Append(DataValueAttributeName, System.Web.HttpUtility.HtmlEncode(styleString));
                storylineStyle.Id = styleId;
                storyline.AppendChild(storylineStyle);
            }
            return styleId;
        }

        private static Func<string, XElement> BuildGetStyle(HtmlNode storyline)
        {
            // Parsed styles are cached per closure, so each id is looked up and parsed at most
            // once per Apply call.
            var styles = new Dictionary<string, XElement>();
            return styleId => GetStyle(storyline, styleId, styles);
        }

        /// <summary>
        /// Resolves a style id to a Style element by reading and decoding the data-value of the
        /// storyline element with that id, caching the parsed result.
        /// </summary>
        private static XElement GetStyle(HtmlNode storyline, string styleId, Dictionary<string, XElement> styles)
        {
            // A p without a data-style-id yields an empty Style element, so every rebuilt block
            // still starts with a Style child.
            if (styleId == null)
            {
                return new XElement("Style");
            }
            if (!styles.TryGetValue(styleId, out var style))
            {
                // An id with no matching element or no data-value falls back to an empty Style
                // element instead of failing.
                style = XElement.Parse(System.Web.HttpUtility.HtmlDecode(storyline.SelectSingleNode("//*[@id='" + styleId + "']")?.Attributes[DataValueAttributeName]?.Value ?? "<Style />"));
                styles.Add(styleId, style);
            }
            //return a copy of the stored element so if the parent element is reassigned (as happens when elements are being serialized) it does not break references
            return new XElement(style);
        }

        /// <summary>
        /// Sets the div id, a data-group-id taken from the unit's jump-to context id or "unknown",
        /// and a data-type that ContentFromDiv later uses to choose how to read the div back.
        /// </summary>
        private static void AddTranslationUnitData(HtmlNode div, string translationUnitId,
            ITranslationTextUnit translationUnit,
            Func<string, IEnumerable<Text.Range>> doNotTranslate,
            Func<XElement, string> addStyle)
        {
            div.Id = translationUnitId;
            div.Attributes.Add(DataGroupIdAttributeName, translationUnit.Path?.JumpToContextId ?? "unknown");

            switch (translationUnit.TranslationUnitFormat)
            {
                case TranslationUnitFormat.Document:
                    div.Attributes.Add(DataTypeAttributeName, "Zaldaren:DocumentState");
                    AddDocument(div, translationUnit.SourceDocument, doNotTranslate, "Block", addStyle);
                    break;
                case TranslationUnitFormat.Captions:
                    div.Attributes.Add(DataTypeAttributeName, "Zaldaren:Captions");
                    // Caption text is inserted as HTML without encoding, whereas plain text below
                    // is encoded; ContentFromDiv decodes both on import.
                    div.InnerHtml = translationUnit.SourceText;
                    break;
                default:
                    div.Attributes.Add(DataTypeAttributeName, "Zaldaren:PlainText");
                    div.InnerHtml = System.Web.HttpUtility.HtmlEncode(translationUnit.SourceText);
                    break;
            }
        }

        /// <summary>
        /// Turns document XML into one p per wrapping element: unstyled span text goes straight
        /// into the p, styled spans become span elements with a data-style-id, and a Style child of
        /// the block becomes the p's data-style-id.
        /// </summary>
        private static void AddDocument(HtmlNode div, string documentXml, Func<string, IEnumerable<Text.Range>> doNotTranslate,
                    string spanWrappingElementTag, Func<XElement, string> addStyle)
        {
            // Non-caption XML is first loaded and saved through the document serializer, so the
            // parsed XML is in the serializer's own form; caption XML is parsed as given.
            foreach (var block in XDocument.Parse(spanWrappingElementTag == "Caption" ? documentXml : Serializer.SaveDocument(Serializer.LoadDocument(documentXml))).Descendants(spanWrappingElementTag))
            {
                var p = HtmlNode.CreateNode("<p></p>");
                div.ChildNodes.Add(p);

                foreach (var span in block.Elements())
                {

                    if (span.Name.LocalName == "Span")
                    {

                        // Text is HTML-encoded before the do-not-translate ranges are computed, so
                        // those ranges index into the encoded string.
                        var text = System.Web.HttpUtility.HtmlEncode(span.Attribute("Text")?.Value ?? "");
                        // Carriage returns become br elements; AddBlockSpans turns br back into
                        // "\r" on import.
                        text = text.Replace("\r", "<br>", System.StringComparison.Ordinal);

                        var spanStyle = span.Elements("Style").FirstOrDefault();
                        // With no callback or no text, an empty range list leaves the text
                        // unwrapped.
                        var doNotTranslateRanges = doNotTranslate != null && !string.IsNullOrEmpty(text) ?
                            doNotTranslate.Invoke(text) :
                            Array.Empty<Text.Range>();

                        if (spanStyle == null)
                        {
                            if (!string.IsNullOrEmpty(text))
                            {
                                // Appending through InnerHtml reparses the markup, so the
                                // translate="no" spans become real child nodes of the p.
                                p.InnerHtml += NoTranslateTextHtml(text, doNotTranslateRanges);
                            }
                        }
                        else
                        {
                            // A styled span is added even when its text is empty, so its style id
                            // still reaches the HTML.
                            var htmlSpan = HtmlNode.CreateNode("<span></span>");
                            p.ChildNodes.Add(htmlSpan);
                            htmlSpan.Attributes.Add(DataStyleIdAttributeName, addStyle(spanStyle));

                            if (!string.IsNullOrEmpty(text))
                            {
                                htmlSpan.InnerHtml = NoTranslateTextHtml(text, doNotTranslateRanges);
                            }
                        }
                    }
                    else if (span.Name.LocalName == "Style")
                    {
                        // The block-level Style becomes an attribute of the p, and
                        // SpanWrapperFromDiv reads it back as the block's first child.
                        p.Attributes.Add(DataStyleIdAttributeName, addStyle(span));
                    }
                }
            }
        }

        /// <summary>
        /// Splices text and no-translate ranges into HTML: gaps between ranges are copied as they
        /// are, and each range becomes a span translate="no". Ranges are taken as ascending
        /// end-exclusive offsets into text.
        /// </summary>
        internal static string NoTranslateTextHtml(string text, IEnumerable<Text.Range> noTranslateRanges)
        {
            var html = "";
            // Starts from an empty range at 0 so text before the first range is emitted; e.g.
            // "Hello World" with range 6 to 11 gives "Hello " plus a span holding "World".
            var lastRange = new Text.Range(0, 0);

            foreach (var range in noTranslateRanges)
            {
                // When a range starts exactly where the previous one ended, no gap text is added.
                if (range.Begin > lastRange.End)
                {
                    html += text.Substring(lastRange.End, range.Begin - lastRange.End);
                }

                var htmlSpan = HtmlNode.CreateNode("<span></span>");
                // The slice is already HTML-encoded, so setting it as inner HTML keeps entities as
                // entities.
                htmlSpan.InnerHtml = text.Substring(range.Begin, range.End - range.Begin);
                htmlSpan.Attributes.Add(TranslateAttributeName, "no");
                html += htmlSpan.OuterHtml;

                lastRange = range;
            }

            // Any tail after the last range is copied; with no ranges this returns the whole text.
            if (lastRange.End < text.Length)
            {
                html += text.Substring(lastRange.End);
            }

            return html;
        }

        /// <summary>
        /// Reads the translated HTML and, for each div whose id is in translationUnits, rebuilds
        /// the content and sets it on the current unit. It returns how many divs were processed,
        /// counting updateOnly skips and per-unit apply failures but not source or target-changed
        /// skips. Skipped or failed units are logged rather than stopping the loop.
        /// </summary>
        public static int Apply(BulkTranslationResult bulkTanslationResult, string projectId,
                          string htmlFilePath, ILanguage sourceLanguage, ILanguage targetLanguage, ITranslationLoader translationLoader,
                          Dictionary<string, ITranslationTextUnit> translationUnits, Dictionary<ITranslationTextUnit, string> sourceCheckSums, bool updateOnly,
                          int sourceSegmentCount, IList<TranslationArgs> translationTasks, CancellationToken cancellationToken,
                          ILookup<string, CurrentTranslationUnit> currentTranslationUnits = null,
                          IReadOnlyDictionary<ITranslationTextUnit, IReadOnlyDictionary<string, string>> gatheredTargetFingerprints = null)
        {
            if (htmlFilePath == null)
            {
                throw new ArgumentNullException(nameof(htmlFilePath));
            }

            if (sourceLanguage == null)
            {
                throw new ArgumentNullException(nameof(sourceLanguage));
            }

            if (targetLanguage == null)
            {
                throw new ArgumentNullException(nameof(targetLanguage));
            }

            var count = 0;
            var analytics = new FontFallbackAnalytics();

            // IO failures while reading are rethrown as TranslationException with the file path.
            var htmlDoc = HtmlFromFile(htmlFilePath);
            var segmentNodes = SegmentNodesFromDoc(htmlDoc);

            // A count mismatch is only reported; applying continues with whatever divs are
            // present.
            if (sourceSegmentCount != segmentNodes.Count)
            {
                var exception = new TranslationException("HtmlTranslationBuilder: Segment count mismatch")
                {
                    Data =
                    {
                        ["projectId"] = projectId,
                        ["sourceSegmentCount"] = sourceSegmentCount,
                        ["Count"] = segmentNodes.Count
                    }
                };
                Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
            }

            // The style cache is built from the storyline of the translated file, so style ids
            // written on export must still be present there.
            var storyline = htmlDoc.DocumentNode.SelectSingleNode("//html//body//storyline");
            var getStyle = BuildGetStyle(storyline);

            // Each iteration has its own try, so one bad div is logged and the remaining divs are
            // still applied.
            foreach (HtmlNode segmentDiv in segmentNodes)
            {
                ITranslationTextUnit translationUnit = null;
                string content = null;
                try
                {
                    // Divs whose id is not in the lookup, such as units dropped on export, are
                    // skipped without counting.
                    if (!translationUnits.TryGetValue(segmentDiv.Id, out translationUnit))
                    {
                        continue;
                    }

                    if (segmentDiv.InnerHtml == null)
                    {
                        throw new TranslationException("HtmlTranslationBuilder.Apply: InnerHtml is null");
                    }

                    // Content is built before the checks below so that LogException can include it
                    // if a later step fails.
                    content = ContentFromDiv(segmentDiv, getStyle);

                    // The indexer throws if the unit has no recorded check sum; the outer catch
                    // logs that and moves on.
                    var sourceCheckSum = sourceCheckSums[translationUnit];
                    // An empty result means no current unit still carries the exported source, so
                    // the translation would apply to changed text.
                    var current = FindCurrentUnit(translationUnit, sourceCheckSum, currentTranslationUnits);
                    if (!current.HasValue)
                    {
                        Loggers.Translation.LogInformation(
                            "Skipped applying {Language} to {TranslationUnit}, whose source changed after it was gathered",
                            targetLanguage.Name, translationUnit.DisplayName);
                        continue;
                    }
                    // When fingerprints gathered at export time exist and the current target
                    // differs from them, the existing target is kept instead of being overwritten.
                    if (gatheredTargetFingerprints != null
                        && gatheredTargetFingerprints.TryGetValue(translationUnit, out var gatheredTargetFingerprint)
                        && TargetTextFingerprints.Changed(gatheredTargetFingerprint,
                               current.Value.TargetFingerprints, targetLanguage))
                    {
                        Loggers.Translation.LogInformation(
                            "Kept {Language} on {TranslationUnit}, whose target changed after it was gathered",
                            targetLanguage.Name, translationUnit.DisplayName);
                        continue;
                    }

                    // From here on the unit found by FindCurrentUnit is used, which may be a
                    // different instance from the one exported.
                    translationUnit = current.Value.Unit;
                    // In update-only mode a unit that no longer needs translation for this
                    // checksum is counted as handled without being written.
                    if (updateOnly && !string.IsNullOrEmpty(sourceCheckSum) && !translationUnit.ShouldBeTranslatedForLanguage(targetLanguage, sourceCheckSum))
                    {
                        count += 1;
                        continue;
                    }

                    // The same analytics object is shared by all args and attached to the bulk
                    // result at the end.
                    var args = new TranslationArgs(translationUnit, targetLanguage, content, sourceCheckSum, updateOnly, bulkTanslationResult,
                                cancellationToken)
                    {
                        FontFallbackAnalytics = analytics
                    };
                    analytics.RecordSegmentTranslated();

                    try
                    {
                        if (translationUnit.TranslationUnitFormat == TranslationUnitFormat.Document)
                        {
                            // Text direction is rewritten only when source and target direction
                            // differ, e.g. English to Arabic switches the document to
                            // right-to-left.
                            if (targetLanguage.IsRightToLeft != sourceLanguage.IsRightToLeft)
                            {
                                args.Value = DocumentStateHelper.ApplyTextDirection(args.Value, targetLanguage.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight);
                            }
                            translationUnit.SetTargetDocumentForLanguage(args);
                        }
                        else
                        {
                            translationUnit.SetTargetTextForLanguage(args);
                        }

                        // Applied is OR-ed in so that status flags set by the setter are kept.
                        args.Status |= TranslationStatus.Applied;
                    }
                    catch (Exception e)
                    {
                        // A setter failure replaces the status with Failed, logs it, and still
                        // falls through to task collection and counting.
                        args.Status = TranslationStatus.Failed;
                        LogException(e, targetLanguage, projectId, translationUnit, translationLoader, content);
                    }

                    // Only args whose setter created a task are collected for the caller.
                    if (args.Task != null)
                    {
                        translationTasks.Add(args);
                    }

                    count += 1;
                }
                catch (Exception exception)
                {
                    // translationUnit and content may still be null here when the failure happened
                    // before they were set; LogException handles both.
                    LogException(exception, targetLanguage, projectId, translationUnit, translationLoader, content);
                }
            }

            // With no bulk result the analytics are discarded.
            if (bulkTanslationResult != null)
            {
                bulkTanslationResult.FontFallbackAnalytics = analytics;
            }

            return count;
        }

        //Finds a unit still carrying the source being applied, preferring the gathered unit itself
        //among the units with the same Id and check sum.
        internal static CurrentTranslationUnit? FindCurrentUnit(ITranslationTextUnit gatheredUnit,
            string gatheredCheckSum, ILookup<string, CurrentTranslationUnit> currentTranslationUnits)
        {
            // With a lookup and a non-empty unit id, candidates are the current units with that id
            // whose check sum matches the exported one by ordinal comparison.
            if (currentTranslationUnits != null && !string.IsNullOrEmpty(gatheredUnit.Id))
            {
                var matches = currentTranslationUnits[gatheredUnit.Id]
                    .Where(current => string.Equals(current.SourceCheckSum, gatheredCheckSum, System.StringComparison.Ordinal))
                    .ToList();
                // The exported instance itself wins when it is among the matches; otherwise the
                // first match is used, and no matches gives null.
                if (matches.Any(current => current.Unit == gatheredUnit))
                {
                    return matches.First(current => current.Unit == gatheredUnit);
                }
                return matches.Count > 0 ? matches[0] : default(CurrentTranslationUnit?);
            }

            // Without a lookup, the unit counts as current only if its own SourceCheckSum still
            // equals the exported one, e.g. exported "x1" against current "x2" gives null.
            return string.Equals(gatheredCheckSum, gatheredUnit.SourceCheckSum, System.StringComparison.Ordinal)
                ? new CurrentTranslationUnit(gatheredUnit, gatheredCheckSum, null) : default(CurrentTranslationUnit?);
        }

        /// <summary>
        /// Logs a critical entry, sends a silent error report with the project and language, and
        /// adds a user-facing message naming the unit to the loader.
        /// </summary>
        private static void LogException(Exception exception, ILanguage targetLanguage, string projectId, ITranslationTextUnit sourceTranslationUnit, ITranslationLoader translationLoader, string content)
        {
            var languageName = targetLanguage.Name ?? "(unknown)";
            var errorDetails =  $"HtmlTranslationBuilder: Failed to apply translation unit for Project : {projectId} Language : {languageName} Content : {content ?? "(unknown)"}";
            Loggers.Translation.LogCritical("{ErrorDetails} with Exception: {Exception}", errorDetails, exception);
            var e = new Exception("HtmlTranslationBuilder: Failed to apply translation unit.", exception)
            {
                Data =
                {
                    ["projectId"] = projectId,
                    ["targetCultureName"] = languageName
                }
            };
            Instances.ErrorReporter.SendSilentlyAsync(e).Forget();

            // A missing unit or an empty display name falls back to the localized unknown-unit
            // text.
            var unknown = string.IsNullOrEmpty(sourceTranslationUnit?.DisplayName) ? Properties.Resources.UnknownTranslationUnit : sourceTranslationUnit.DisplayName;
            var message = string.Format(Properties.Resources.FailedToApplyTranslationToX, unknown) + Environment.NewLine + exception.Message;
            translationLoader.AddError(message);
        }

        /// <summary>
        /// Loads the HTML as UTF-8, converting IOException into TranslationException with a
        /// formatted open-failure message.
        /// </summary>
        private static HtmlDocument HtmlFromFile(string htmlFilePath)
        {
            var htmlDoc = new HtmlDocument();
            try
            {
                htmlDoc.Load(htmlFilePath, System.Text.Encoding.UTF8);
            }
            catch (IOException e)
            {
                throw new TranslationException(
                    string.Format(Resources.Properties.Resources.OpenFailureFormat, htmlFilePath), e);
            }
            return htmlDoc;
        }

        /// <summary>
        /// Get the translation units (i.e. div elements) from an HTML document as a list.
        /// </summary>
        /// <param name="htmlDoc"></param>
        /// <returns></returns>
        private static HtmlNodeCollection SegmentNodesFromDoc(HtmlDocument htmlDoc)
        {
            // The "//div" path is absolute, so every div in the document is returned, not only
            // direct children of body.
            var body = htmlDoc.DocumentNode.SelectSingleNode("//html")?.SelectSingleNode("//body");
            // Falls back to an empty collection when there is no body or no div, so callers can
            // read Count without a null check.
            return body?.SelectNodes("//div") ?? new HtmlNodeCollection(body);
        }

        /// <summary>
        /// Gives the same segment count that Apply compares against its sourceSegmentCount
        /// argument.
        /// </summary>
        public static int SegmentCountFromFile(string htmlFilePath)
        {
            var segmentNodes = SegmentNodesFromDoc(HtmlFromFile(htmlFilePath));
            return segmentNodes.Count;
        }

        /// <summary>
        /// Chooses by data-type: document divs are rebuilt into a Document/Content XML string with
        /// xsd and xsi namespace declarations, while caption and plain-text divs return their
        /// decoded inner HTML.
        /// </summary>
        private static string ContentFromDiv(HtmlNode div, Func<string, XElement> getStyle)
        {
            switch (div.Attributes[DataTypeAttributeName].Value)
            {
                case "Zaldaren:DocumentState":
                    var xsd = XNamespace.Get("http://www.w3.org/2001/XMLSchema");
                    var xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
                    var document = new XDocument(
                        new XElement("Document",
                            new XAttribute(XNamespace.Xmlns + "xsd", xsd.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "xsi", xsi.NamespaceName),
                            new XElement("Content", SpanWrapperFromDiv(div, "Block", getStyle)
                            )
                        )
                    );
                    return document.ToString();

                case "Zaldaren:Captions":
                    return System.Web.HttpUtility.HtmlDecode(div.InnerHtml);

                case "Zaldaren:PlainText":
                    return System.Web.HttpUtility.HtmlDecode(div.InnerHtml);

                default:
                    // A data-type other than the three written by AddTranslationUnitData throws;
                    // Apply's per-div catch logs it.
                    throw new Exception("Invalid 'data-type' on translated div");
            }
        }

        /// <summary>
        /// Rebuilds one wrapping element per p child of the div: the block style comes first, then
        /// the spans gathered from the p and merged where possible.
        /// </summary>
        private static object[] SpanWrapperFromDiv(HtmlNode div, string spanWrappingElementTag, Func<string, XElement> getStyle)
        {
            var blocks = new List<object>();
            // This is the last p element; every other block gets a trailing "\n".
            var lastNode = div.Elements("p").LastOrDefault();

            foreach (var block in div.Elements("p"))
            {
                // The p's style id may be null, which GetStyle turns into an empty Style element.
                var blockStyleId = block.Attributes[DataStyleIdAttributeName]?.Value;
                var blockStyleElement = getStyle(blockStyleId);
                var blockSpans = new List<XElement> { blockStyleElement };
                // Starts with no inherited styles; styled spans nested in the p add to a copy of
                // this.
                var parentStyles = new SortedDictionary<string, string>();

                AddBlockSpans(blockSpans, block, parentStyles, spanWrappingElementTag == "Caption", getStyle);
                // Merging runs before the trailing newline is added, so the newline goes onto the
                // final merged span.
                ConsolidateBlockSpans(blockSpans);

                // Example: three p elements give "\n" endings on the first two blocks only;
                // caption wrappers never get one.
                if (block != lastNode
                    && spanWrappingElementTag == "Block")
                {
                    AddTrailingBlockSpanNewline(blockSpans);
                }

                var blockElement = new XElement(spanWrappingElementTag, blockSpans);
                blocks.Add(blockElement);
            }

            return blocks.ToArray();
        }

        /// <summary>
        /// Walks the HTML nodes depth-first and emits a Span element for each text node and br,
        /// carrying the styles inherited from enclosing styled spans.
        /// </summary>
        private static void AddBlockSpans(List<XElement> blockSpans, HtmlNode pOrSpan, SortedDictionary<string, string> parentStyles, bool isCaption, Func<string, XElement> getStyle)
        {
            foreach (var node in pOrSpan.ChildNodes)
            {
                switch (node.Name)
                {
                    // A styled span layers its style attributes over a copy of the parent styles,
                    // so inner values override outer ones only within that span.
                    case "span" when node.Attributes.Contains(DataStyleIdAttributeName):
                        var spanStyles = new SortedDictionary<string, string>(parentStyles);
                        foreach (var style in getStyle(node.Attributes[DataStyleIdAttributeName].Value).Attributes())
                        {
                            // Example: parent Bold=true and a span style Size=12 give the nested
                            // text both Bold and Size.
                            spanStyles[style.Name.ToString()] = style.Value;
                        }
                        AddBlockSpans(blockSpans, node, spanStyles, isCaption, getStyle);
                        break;

                    // Spans without a style id, such as the translate="no" spans, are unwrapped so
                    // their text is kept with the parent styles.
                    case "span":
                        AddBlockSpans(blockSpans, node, parentStyles, isCaption, getStyle);
                        break;

                    // Each br becomes a separate "\r" span, which merging can join to neighbouring
                    // text with the same style.
                    case "br":
                        addDocSpan(blockSpans, parentStyles, "\r");
                        break;

                    // Node types not listed here, such as comments, add nothing to the output.
                    case "#text":
                        if (string.IsNullOrEmpty(node.InnerText))
                        {
                            continue;
                        }

                        // Caption text is decoded and then passed through the caption fixer before
                        // becoming a span.
                        if (isCaption)
                        {
                            //Fix duration closing tags (i.e. end timing tags) in captions that weren't pushed
                            var decode = System.Web.HttpUtility.HtmlDecode(node.InnerText);

                            addDocSpan(blockSpans, parentStyles, ClosedCaptionsXmlHelper.FixCaptionText(decode));
                        }
                        else
                        {
                            addDocSpan(blockSpans, parentStyles, System.Web.HttpUtility.HtmlDecode(node.InnerText));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Creates a Span with a Text attribute and, when styles apply, a Style child whose
        /// attributes follow the sorted key order.
        /// </summary>
        private static void addDocSpan(List<XElement> blockSpans, SortedDictionary<string, string> parentStyles, string text)
        {
            var span = new XElement("Span");
            span.SetAttributeValue("Text", text);

            // An empty style set gives a Span with no child element, which CompareTextSpans treats
            // as matching another unstyled span.
            if (parentStyles.Count > 0)
            {
                var spanStyle = new XElement("Style");
                foreach (var style in parentStyles)
                {
                    spanStyle.SetAttributeValue(style.Key, style.Value);
                }
                span.Add(spanStyle);
            }

            blockSpans.Add(span);
        }

        /// <summary>
        /// Merges neighbouring spans with identical styles by appending the later text to the
        /// earlier span and removing the later span.
        /// </summary>
        private static void ConsolidateBlockSpans(List<XElement> spans)
        {
            // Walking from the end lets RemoveAt run without shifting entries not yet visited and
            // lets chains merge: "a","b","c" with one style become "ab" after i=2 and then "abc"
            // after i=1.
            for (var i = spans.Count - 1; i > 0; i--)
            {
                var span = spans[i];
                var prevSpan = spans[i - 1];
                // The block's leading Style element is not a Span, so it never merges with the
                // first text span.
                if (CompareTextSpans(span, prevSpan))
                {
                    var text = prevSpan.Attribute("Text")?.Value + span.Attribute("Text")?.Value;
                    prevSpan.SetAttributeValue("Text", text);
                    spans.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Compares the styles and "text" attribute of 2 span elements.
        /// </summary>
        /// <param name="span1">The span1.</param>
        /// <param name="span2">The span2.</param>
        /// <returns>False if the spans do not have exactly the same attributes or style element Attributes(name and value) .Otherwise true.</returns>
        private static bool CompareTextSpans(XElement span1, XElement span2)
        {
            // Only spans whose single attribute is Text can be merged.
            if (!IsCommonTextSpan(span1) || !IsCommonTextSpan(span2))
            {
                return false;
            }

            var styles1 = span1.Elements().ToList();
            var styles2 = span2.Elements().ToList();
            // Spans with differing child counts or more than one child are never merged.
            if (styles1.Count != styles2.Count || styles1.Count > 1)
            {
                return false;
            }
            // Two spans with no child element are both unstyled and can be merged.
            if (styles1.Count < 1)
            {
                return true;
            }
            if (styles1[0].Name != "Style" || styles2[0].Name != "Style")
            {
                return false;
            }

            return CompareAttributes(styles1[0].Attributes(), styles2[0].Attributes());
        }

        /// <summary>
        /// True for a Span element whose only attribute is Text.
        /// </summary>
        private static bool IsCommonTextSpan(XElement span)
        {
            return span.Name == "Span" && span.Attributes().Count() == 1 && span.HasAttribute("Text");
        }

        /// <summary>
        /// Compares two attribute sets without regard to order by sorting both by name and then
        /// checking names and values pairwise.
        /// </summary>
        private static bool CompareAttributes(IEnumerable<XAttribute> attributes1, IEnumerable<XAttribute> attributes2)
        {
            // Example: Size=12,Bold=true and Bold=true,Size=12 sort the same and compare equal.
            var stylesAttr1 = attributes1.OrderBy(attribute => attribute.Name.ToString()).ToList();
            var stylesAttr2 = attributes2.OrderBy(attribute => attribute.Name.ToString()).ToList();

            if (stylesAttr1.Count() != stylesAttr2.Count())
            {
                return false;
            }

            for (var i = 0; i < stylesAttr1.Count(); i++)
            {
                var style = stylesAttr1[i];
                var prevStyle = stylesAttr2[i];

                if (style.Name != prevStyle.Name || style.Value != prevStyle.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds "\n" to the last element only when it is a Span not already ending in "\n"; a block
        /// holding only its Style element is left unchanged.
        /// </summary>
        private static void AddTrailingBlockSpanNewline(List<XElement> blockSpans)
        {
            if (blockSpans.Count > 0)
            {
                var lastSpan = blockSpans[blockSpans.Count - 1];
                if (lastSpan.Name == "Span")
                {
                    var text = lastSpan.Attribute("Text")?.Value ?? "";
                    if (!(text.EndsWith("\n", StringComparison.Ordinal)))
                    {
                        lastSpan.SetAttributeValue("Text", text + "\n");
                    }
                }
            }
        }

        /// <summary>
        /// One hash instance is shared by all calls; HashText locks on it because a hash algorithm
        /// instance is not safe for concurrent use.
        /// </summary>
        private static readonly System.Security.Cryptography.MD5 Md5 = System.Security.Cryptography.MD5.Create();
        private static string HashText(string text)
        {
            // The id is the Base64 form of the 16-byte MD5 digest of the UTF-8 text, so equal
            // strings get equal ids.
            lock (Md5)
            {
                return Convert.ToBase64String(Md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        #region Player Strings

        /// <summary>
        /// Writes each string element under the root's strings element as a div with the same id
        /// and its text as inner HTML, unencoded.
        /// </summary>
        public static void BuildPlayerStringsFile(string playerStringsFile, string builtFile)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(HtmlDocBase);
            var body = htmlDoc.DocumentNode.SelectSingleNode("//html")?.SelectSingleNode("//body");

            var strings = XDocument.Load(playerStringsFile);
            // The path is root, then strings, then string; a file without that structure yields
            // null here.
            var stringElements = strings.Root?.Element("strings")?.Elements("string").ToList();
            foreach (var stringElement in stringElements)
            {
                var div = htmlDoc.CreateElement("div");

                div.Attributes.Add("id", stringElement.Attribute("id").Value);
                // Text is set as HTML without encoding; the import methods decode the div text
                // again.
                div.InnerHtml = stringElement.Value;

                body.AppendChild(div);
            }

            htmlDoc.Save(builtFile, Encoding.UTF8);
        }

        /// <summary>
        /// Same conversion as BuildPlayerStringsFile but only for string elements whose translate
        /// attribute is exactly "true".
        /// </summary>
        public static void BuildPlayerStringsFileFiltered(string playerStringsFile, string builtFile)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(HtmlDocBase);
            var body = htmlDoc.DocumentNode.SelectSingleNode("//html")?.SelectSingleNode("//body");

            var strings = XDocument.Load(playerStringsFile);

            var stringElements = strings.Root?.Element("strings")?.Elements("string")
                .Where(s => s.Attribute(TranslateAttributeName)?.Value == "true").ToList();

            foreach (var stringElement in stringElements)
            {
                var div = htmlDoc.CreateElement("div");

                div.Attributes.Add("id", stringElement.Attribute("id").Value);
                div.InnerHtml = stringElement.Value;

                body.AppendChild(div);
            }

            htmlDoc.Save(builtFile, Encoding.UTF8);
        }

        /// <summary>
        /// Rebuilds a frame_strings/strings document from the divs directly under body, copying
        /// each id, an optional products attribute and the decoded text, then writes a new file.
        /// </summary>
        public static void SaveTranslatedPlayerStringsFile(string resultOutputPath, string destFileName)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.Load(resultOutputPath, Encoding.UTF8);

            // The relative "div" path picks only direct children of body, unlike the "//div"
            // search used for unit segments.
            var segmentDivs = htmlDoc.DocumentNode.SelectSingleNode("//html")?.SelectSingleNode("//body")
                .SelectNodes("div");

            var strings = new XDocument();
            var frameStrings = new XElement("frame_strings"); strings.Add(frameStrings);
            var stringsElement = new XElement("strings"); frameStrings.Add(stringsElement);

            foreach (var t in segmentDivs)
            {
                var node = new XElement("string", new XAttribute("id", t.GetAttributeValue("id", "")));

                var nodeProducts = t.GetAttributeValue("products", null);
                if (nodeProducts != null)
                {
                    node.SetAttributeValue("products", nodeProducts);
                }

                // InnerText drops any markup inside the div before the entities are decoded.
                node.Value = System.Web.HttpUtility.HtmlDecode(t.InnerText);

                stringsElement.Add(node);
            }

            // UTF8Encoding(true) writes a byte order mark at the start of the file.
            using (var writer = new StreamWriter(File.Create(destFileName), new UTF8Encoding(true)))
            {
                strings.Save(writer);
            }
        }

        /// <summary>
        /// Merges translated player strings from an HTML file into an existing XML file,
        /// preserving any non-translatable strings already in the XML.
        /// </summary>
        public static void MergeTranslatedPlayerStringsIntoFile(string translatedHtmlPath, string existingXmlPath)
        {
            // Merges translated div text into an existing strings file by id, updating matching
            // elements and appending new ones, so strings not present in the HTML stay as they
            // are.
            var htmlDoc = new HtmlDocument();
            htmlDoc.Load(translatedHtmlPath, Encoding.UTF8);
            var segmentDivs = htmlDoc.DocumentNode.SelectSingleNode("//html")?.SelectSingleNode("//body")
                .SelectNodes("div");

            // Collect all translated strings from HTML into a lookup
            var translatedStrings = new Dictionary<string, string>();
            // Divs without an id are ignored, and for a repeated id the later div wins.
            foreach (var div in segmentDivs)
            {
                var id = div.GetAttributeValue("id", "");
                if (!string.IsNullOrEmpty(id))
                {
                    translatedStrings[id] = System.Web.HttpUtility.HtmlDecode(div.InnerText);
                }
            }

            var xmlDoc = XDocument.Load(existingXmlPath);
            var stringsElement = xmlDoc.Root?.Element("strings");
            // A file without a strings element is left untouched and nothing is written.
            if (stringsElement == null) return;

            foreach (var kvp in translatedStrings)
            {
                var stringId = kvp.Key;
                var translatedValue = kvp.Value;

                // Only the first string element with the id is updated; any later duplicates keep
                // their old text.
                var existingElement = stringsElement.Elements("string")
                    .FirstOrDefault(s => s.Attribute("id")?.Value == stringId);

                if (existingElement != null)
                {
                    // Setting Value replaces the element's content but keeps its attributes.
                    existingElement.Value = translatedValue;
                }
                else
                {
                    var newElement = new XElement("string", new XAttribute("id", stringId), translatedValue);
                    stringsElement.Add(newElement);
                }
            }

            // The existing file is overwritten in place with a byte order mark.
            using (var writer = new StreamWriter(File.Create(existingXmlPath), new UTF8Encoding(true)))
            {
                xmlDoc.Save(writer);
            }
        }

        /// <summary>
        /// Removes the translate attribute from all string elements in an XML player strings file.
        /// </summary>
        public static void RemoveTranslateAttributeFromPlayerStrings(string playerStringsFile)
        {
            // Strips the translate attribute from every string under strings and rewrites the file
            // in place, so the translate="true" marks used by the filtered builder are gone
            // afterwards.
            var xmlDoc = XDocument.Load(playerStringsFile);
            var stringsElement = xmlDoc.Root?.Element("strings");
            // As in the merge, a missing strings element means the file is not rewritten.
            if (stringsElement == null) return;

            foreach (var stringElement in stringsElement.Elements("string"))
            {
                var translateAttr = stringElement.Attribute(TranslateAttributeName);
                // Elements without the attribute are left as they are.
                translateAttr?.Remove();
            }

            using (var writer = new StreamWriter(File.Create(playerStringsFile), new UTF8Encoding(true)))
            {
                xmlDoc.Save(writer);
            }
        }

        #endregion
    }
}
