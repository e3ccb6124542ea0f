/*
 * Converts closed-caption text to and from a Captions XML format in which each Caption element
 * holds span elements made by the HTML-to-document block generator. It can also turn that XML back
 * into tagged caption strings or into a document. The three writer methods all pass caption text
 * through CaptionTextToSpanElements. TextsFromXml reverses this by rebuilding b, i and u tags from
 * each span's Style child. DocumentFromCaptions reads each Caption's children as a Block inside a
 * Content element. The shared constants fix the element and attribute names that both directions
 * must agree on.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Model.Text;
using Zaldaren.Text.Xml;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Parsers;
using HtmlAgilityPack;
using Zaldaren.Text.TextConversion.HtmlToDocumentState;
using Zaldaren.Enums;
using Zaldaren.Translation;
using System.Text;
using System.Xml;

namespace Zaldaren.Text
{
    public static class ClosedCaptionsXmlHelper
    {
        public const string CaptionsElementName = "Captions";
        public const string CaptionElementName = "Caption";

        public const string StartTimeAttributeName = "StartTime";
        public const string EndTimeAttributeName = "EndTime";
        public const string StartingFileLineNumberAttributeName = "StartingFileLineNumber";
        public const string SkipImportAttributeName = "SkipImport";

        public const string OpenUnderlineTag = "<u>";
        public const string CloseUnderlineTag = "</u>";
        public const string OpenBoldTag = "<b>";
        public const string CloseBoldTag = "</b>";
        public const string OpenItalicTag = "<i>";
        public const string CloseItalicTag = "</i>";

        /// <summary>
        /// The open and close lists use the same bold, italic, underline order, so index i in one
        /// list pairs with index i in the other.
        /// </summary>
        public static readonly List<string> OpenTags = new()
        {
            OpenBoldTag,
            OpenItalicTag,
            OpenUnderlineTag
        };
        public static readonly List<string> CloseTags = new()
        {
            CloseBoldTag,
            CloseItalicTag,
            CloseUnderlineTag
        };

        /// <summary>
        /// This is only a case-insensitive prefix check: leading whitespace or an XML declaration
        /// makes it false, and null gives false because of the == true comparison.
        /// </summary>
        public static bool IsCaptions(string xml)
        {
            var startOfXml = $"<{CaptionsElementName}";
            return xml?.StartsWith(startOfXml, StringComparison.OrdinalIgnoreCase) == true;
        }

        /// <summary>
        /// With no language the caption's plain Text is used; otherwise its text for that language.
        /// Start time, end time and the starting file line number are written as attributes beside
        /// the spans.
        /// </summary>
        public static string XmlFromParsedCaptions(IEnumerable<ParsedCaption> parsedCaptions, ILanguage language = null)
        {
            var captionsEle = new XElement(CaptionsElementName);
            foreach (var cap in parsedCaptions)
            {
                var raw = language == null ? cap.Caption.Text : cap.Caption.GetTextForLanguage(language);
                var captionEle = new XElement(CaptionElementName, CaptionTextToSpanElements(raw));
                captionEle.SetAttributeValue(StartTimeAttributeName, cap.Caption.StartTime);
                captionEle.SetAttributeValue(EndTimeAttributeName, cap.Caption.EndTime);
                captionEle.SetAttributeValue(StartingFileLineNumberAttributeName, cap.StartingFileLineNumber);
                captionsEle.Add(captionEle);
            }
            return captionsEle.ToString();
        }

        /// <summary>
        /// Works like XmlFromParsedCaptions but writes only the span children, with no timing or
        /// line-number attributes; GetTextForLanguage is always called with the given language.
        /// </summary>
        public static string XmlSpansOnlyFromParsedCaptions(IEnumerable<ParsedCaption> parsedCaptions, ILanguage language)
        {
            var captionsEle = new XElement(CaptionsElementName);
            foreach (var cap in parsedCaptions)
            {
                var raw = cap.Caption.GetTextForLanguage(language);
                var captionEle = new XElement(CaptionElementName, CaptionTextToSpanElements(raw));
                captionsEle.Add(captionEle);
            }
            return captionsEle.ToString();
        }

        /// <summary>
        /// Builds one Caption element per string, in input order, with no attributes.
        /// </summary>
        public static string XmlFromTexts(IEnumerable<string> captionText)
        {
            var captionsEle = new XElement(CaptionsElementName);
            foreach (var cap in captionText)
            {
                var captionEle = new XElement(CaptionElementName, CaptionTextToSpanElements(cap));
                captionsEle.Add(captionEle);
            }
            return captionsEle.ToString();
        }

        /// <summary>
        /// Parses the caption as HTML and lets the block generator build blocks against an empty
        /// base style, with invalid XML characters stripped. Only the first block is used. Its XML
        /// is written inside a temporary Spans wrapper, which gives the fragment writer a single
        /// root for XElement.Parse, and the wrapper's child elements are returned. Returns null
        /// when no block is generated, which leaves the Caption element empty.
        /// </summary>
        private static List<XElement> CaptionTextToSpanElements(string captionText)
        {
            var htmlDoc = new HtmlDocument();
            // A null caption is loaded as empty text.
            htmlDoc.LoadHtml(captionText ?? string.Empty);

            var blockStyle = new BlockStyle
            {
                BaseSpanStyle = new SpanStyle()
            };

            var blockGenerator = new BlockGenerator(new RawTextSpanGenerator 
            { 
                StripInvalidXmlChars = true 
            });
            var block = (Block)blockGenerator.CreateBlocks(htmlDoc.DocumentNode, blockStyle).FirstOrDefault();
            if (block != null)
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
                {
                    writer.WriteStartElement("Spans");
                    block.WriteXml(writer);
                    writer.WriteEndElement();
                }
                var d = XElement.Parse(sb.ToString());
                return d.Elements().ToList();
            }
            return null;
        }

        /// <summary>
        /// Returns one string per Caption element, in order, so the result count equals the Caption
        /// count. A caption with SkipImport set, or one with no Span children, contributes null.
        /// Each span's Text attribute is HTML-encoded first and then wrapped in style tags, so the
        /// added tags stay literal markup.
        /// </summary>
        public static List<string> TextsFromXml(this string xml)
        {
            var captionTexts = new List<string>();

            foreach (var ele in XElement.Parse(xml).Elements(CaptionElementName))
            {
                string text = null;
                StringBuilder sb = null;

                // The comparison is with bool.TrueString ("True") and is case-sensitive, so "true"
                // does not skip the caption.
                if (ele.Attribute(SkipImportAttributeName)?.Value != bool.TrueString)
                {
                    foreach (var spanEle in ele.Elements(nameof(Zaldaren.Text.Xml.Span)))
                    {
                        string textFormattedWithTags = ClosedCaptionsHtmlEncoder.HtmlEncode(spanEle.Attribute(nameof(Zaldaren.Text.Xml.Span.Text))?.Value ?? string.Empty);
                        if (spanEle.HasElements)
                        {
                            var styleEle = spanEle.Element("Style");
                            if (styleEle != null)
                            {
                                var isBold = styleEle.Attribute(nameof(ISpanStyle.FontIsBold))?.Value == bool.TrueString;
                                var isItalic = styleEle.Attribute(nameof(ISpanStyle.FontIsItalic))?.Value == bool.TrueString;
                                var isUnderline = styleEle.Attribute(nameof(ISpanStyle.FontIsUnderline))?.Value == bool.TrueString;

                                // The wrapping order puts bold innermost and underline outermost:
                                // a bold, italic, underlined span "Hi" becomes
                                // <u><i><b>Hi</b></i></u>.
                                if (isBold)
                                    textFormattedWithTags = OpenBoldTag + textFormattedWithTags + CloseBoldTag;
                                if (isItalic)
                                    textFormattedWithTags = OpenItalicTag + textFormattedWithTags + CloseItalicTag;
                                if (isUnderline)
                                    textFormattedWithTags = OpenUnderlineTag + textFormattedWithTags + CloseUnderlineTag;
                            }

                        }

                        // The first span's text is kept as a plain string. A StringBuilder is
                        // created only when a second span appears, so single-span captions need
                        // none.
                        if (text == null)
                            text = textFormattedWithTags;
                        else
                        {
                            if (sb == null)
                                sb = new StringBuilder(text);
                            sb.Append(textFormattedWithTags);
                        }

                    }
                }

                captionTexts.Add(sb?.ToString() ?? text);
            }

            return captionTexts;
        }

        /// <summary>
        /// Rejoins entity references that have a space before the semicolon, e.g. "a &amp;lt ;b"
        /// becomes "a &amp;lt;b"; only lt, gt and amp are handled.
        /// </summary>
        public static string FixCaptionText(string text)
        {
            return text
                .Replace("&lt ;", "&lt;")
                .Replace("&gt ;", "&gt;")
                .Replace("&amp ;", "&amp;");
        }

        /// <summary>
        /// Each Caption's span children are moved under a Block element, so the tree becomes
        /// Content/Block/Span, the shape Content.ReadXml reads. Caption attributes such as timing
        /// are dropped. Formatting is disabled so no indentation whitespace nodes appear between
        /// the elements.
        /// </summary>
        public static IDocument DocumentFromCaptions(string xml)
        {
            var captionNodes = XElement.Parse(xml).Elements(CaptionElementName).Select(captionEle => 
            {
                return new XElement("Block", captionEle.Elements());
            });
            var contentXml = new XElement("Content", captionNodes);
            var xmlString = contentXml.ToString(SaveOptions.DisableFormatting);
            Content content;
            using (var reader = new StringReader(xmlString))
            using (var xmlReader = new XmlTextReader(reader))
            {
                // The first Read positions the reader on the Content start element before ReadXml
                // consumes it.
                xmlReader.Read();
                content = new Content();
                content.ReadXml(xmlReader);
                xmlReader.Close();
            }
            return new Xml.Document(content);
        }
    }
}
