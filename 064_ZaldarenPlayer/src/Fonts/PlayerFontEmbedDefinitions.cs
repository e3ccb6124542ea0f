using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using System.Xml;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Model.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;
using System.Web;
using System.Xml.Schema;
using FontStyle = System.Drawing.FontStyle;
using CharacterRange = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange;
using FontDefinition = Zaldaren.AxInterop.ShockwaveFlashObjects.FontDefinition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Player.Fonts
{
    /// <summary>
    /// Collects, per font, style, text type and asset name, the characters, glyph indices and
    /// character ranges that must be embedded. Entries are merged by matching name, style and text
    /// type, so repeated additions grow one definition rather than adding duplicates.
    /// </summary>
    public sealed class PlayerFontEmbedDefinitions
    {
        private readonly PlayerFontEmbedDefinitionList list = [];

        /// <summary>
        /// Fixed sample text embedded with every font and style alongside the numeric characters,
        /// so measuring always has these glyphs even when the span text lacks them.
        /// </summary>
        private const string PlayerTextForMeasurement = "BESbswy";
        /// <summary>
        /// Matches variable references such as "&amp;_player.Name;" or "&amp;_playerVars.Name;" and
        /// captures the variable name between the prefix and the terminating semicolon.
        /// </summary>
        private static readonly Regex VarRefTokenRegex = new(@"\&_player(?:Vars)?\.([^;]+);", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public PlayerFontEmbedDefinitions()
        { }

        public PlayerFontEmbedDefinitions(PlayerFontEmbedDefinitionList playerFontEmbedDefinitionList)
        {
            list = playerFontEmbedDefinitionList;
        }

        public PlayerFontEmbedDefinitionList FontDefinitions => list;

        public void Clear()
        {
            FontDefinitions.Clear();
        }

        public void AddTextToEmbed(string html, PlayerTextType textType)
        {
            try
            {
                html = XmlReaderHelper.RemoveInvalidXmlChars(html);
                StringBuilder stringBuilder = new StringBuilder();
                using StringWriter tw = new StringWriter(stringBuilder);
                HtmlDocument doc = new HtmlDocument();
                // Wrapping in a single root element lets fragment markup with several top-level
                // nodes be saved as XML and read back as one tree.
                doc.LoadHtml("<html>" + html + "</html>");
                doc.OptionOutputAsXml = true;
                doc.Save(tw);
                using StringReader reader = new StringReader(stringBuilder.ToString());
                XmlReaderSettings settings = new XmlReaderSettings
                {
                    CheckCharacters = false,
                    ConformanceLevel = ConformanceLevel.Fragment,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true,
                    ValidationType = ValidationType.None,
                    ValidationFlags = XmlSchemaValidationFlags.None
                };
                settings.ValidationEventHandler += settings_ValidationEventHandler;
                XmlReader xmlReader = XmlReader.Create(reader, settings);
                // Text outside any font or span element is attributed to Arial.
                FontRecord fontRecord = new FontRecord(["Arial"]);
                Stack<FontRecord> fontstack = new Stack<FontRecord>();
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element || xmlReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (xmlReader.Name == "font" || xmlReader.Name == "span")
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                // Every non-empty font or span pushes the current record, so the
                                // pop on its closing tag always finds the record it replaced.
                                if (!xmlReader.IsEmptyElement)
                                {
                                    fontstack.Push(fontRecord);
                                }
                                if (xmlReader.MoveToAttribute("face"))
                                {
                                    fontRecord = new FontRecord(new[] { xmlReader.Value }) { FontStyle = fontRecord.FontStyle };
                                }
                                else if (xmlReader.MoveToAttribute("style"))
                                {
                                    IList<string> fontNamesFromString = ExtractFontNamesFromString(xmlReader.Value);
                                    if (fontNamesFromString.Any())
                                    {
                                        fontRecord = new FontRecord(fontNamesFromString);
                                    }
                                }
                            }
                            else if (xmlReader.NodeType == XmlNodeType.EndElement)
                            {
                                fontRecord = fontstack.Pop();
                            }
                        }
                        if (xmlReader.Name == "b")
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                // Bold is applied to a pushed copy of the current record, so
                                // closing a tag restores the enclosing style.
                                if (!xmlReader.IsEmptyElement)
                                {
                                    fontstack.Push(fontRecord);
                                    fontRecord = new FontRecord(fontRecord.FontNames, fontRecord.FontSize) { FontStyle = fontRecord.FontStyle | FontStyle.Bold };
                                }
                            }
                            else
                            {
                                fontRecord = fontstack.Pop();
                            }
                        }
                        if (xmlReader.Name == "i")
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                fontRecord.FontStyle |= FontStyle.Italic;
                            }
                            else
                            {
                                fontRecord.FontStyle &= ~FontStyle.Italic;
                            }
                        }
                    }
                    else if (xmlReader.NodeType == XmlNodeType.Text)
                    {
                        foreach (string fontName in fontRecord.FontNames)
                        {
                            // Numeric characters are embedded for every font the text can use, so
                            // numbers substituted later still have glyphs.
                            AddTextToEmbed(fontName, fontRecord.FontStyle, "+-e.0123456789", textType);
                            AddTextToEmbed(fontName, fontRecord.FontStyle, HttpUtility.HtmlDecode(xmlReader.Value), textType);
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Same walk as the overload above, but it also writes the markup back out with style
        /// attributes rewritten to the generated font names. The result replaces html only if the
        /// whole pass succeeds; on any exception html keeps its cleaned value and the embed list
        /// may be partly updated.
        /// </summary>
        public void AddTextToEmbed(ref string html, PlayerTextType textType, Func<string, bool> isTextVariable)
        {
            try
            {
                html = XmlReaderHelper.RemoveInvalidXmlChars(html);
                StringBuilder stringBuilder = new StringBuilder();
                using StringWriter tw = new StringWriter(stringBuilder);
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml("<html>" + html + "</html>");
                doc.OptionOutputAsXml = true;
                doc.Save(tw);
                using StringReader reader = new StringReader(stringBuilder.ToString());
                XmlReaderSettings settings = new XmlReaderSettings
                {
                    CheckCharacters = false,
                    ConformanceLevel = ConformanceLevel.Fragment,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    IgnoreWhitespace = true,
                    ValidationType = ValidationType.None,
                    ValidationFlags = XmlSchemaValidationFlags.None
                };
                settings.ValidationEventHandler += settings_ValidationEventHandler;
                XmlReader xmlReader = XmlReader.Create(reader, settings);
                FontRecord fontRecord = new FontRecord(["Arial"]);
                Stack<FontRecord> fontstack = new Stack<FontRecord>();
                StringBuilder sb = new StringBuilder();
                XmlWriter xmlWriter = XmlWriter.Create(sb, new XmlWriterSettings()
                {
                    OmitXmlDeclaration = true,
                    ConformanceLevel = ConformanceLevel.Fragment
                });
                while (xmlReader.Read())
                {
                    switch (xmlReader.NodeType)
                    {
                        case XmlNodeType.Element or XmlNodeType.EndElement:
                            // don't mess with xmlReader's internal state so let the methods return whether or not to add a style
                            bool addCSSStyle = false;
                            switch (xmlReader.Name)
                            {
                                case "span" or "font":
                                    fontRecord = ReadFontElement(xmlReader, fontstack, fontRecord);
                                    break;
                                case "b":
                                    addCSSStyle |= ReadBoldElement(xmlReader, fontRecord);
                                    break;
                                case "i":
                                    addCSSStyle |= ReadItalicStyle(xmlReader, fontRecord);
                                    break;
                                case "html":
                                    // The wrapper root added before parsing is dropped from the
                                    // output. continue skips the write for both its start and end
                                    // tags.
                                    continue;
                            }

                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                WriteStyledElement(xmlWriter, xmlReader, fontRecord, addCSSStyle);
                            }
                            else
                            {
                                // A full end element is written even for elements with no content,
                                // so the output never collapses to self-closing tags like <span/>.
                                xmlWriter.WriteFullEndElement();
                            }
                            break;
                        case XmlNodeType.Text:
                        {
                            WriteTextElement(xmlWriter, xmlReader, fontRecord, textType, isTextVariable);
                            break;
                        }
                    }
                }
                xmlWriter.Close();
                // The writer escapes '&' in text, which would break "&_player...;" variable
                // references. Turning "&amp;_player" back into "&_player" restores them and
                // leaves other escaped text as it was.
                html = sb.ToString().Replace("&amp;_player", "&_player", StringComparison.Ordinal);
            }
            catch (Exception)
            { }
        }

        private void WriteTextElement(XmlWriter xmlWriter, XmlReader xmlReader, FontRecord fontRecord, PlayerTextType textType, Func<string, bool> isTextVariable)
        {
            string decodedText = HttpUtility.HtmlDecode(xmlReader.Value);
            // If any variable reference in this text names a known text variable, the whole Latin
            // ranges are embedded, because the substituted value is not known at this point.
            bool hasLatinVariableReplacement = VarRefTokenRegex.Matches(decodedText).Cast<Match>().Any(m => m.Groups.Count > 1 && isTextVariable(m.Groups[1].Value));
            bool isFirstFont = true;

            foreach (string fontName in fontRecord.FontNames)
            {
                // The first font uses the record's generated name, which carries its style. Later
                // fonts get their own generated names, so each fallback lands in its own asset.
                string variableName = isFirstFont ? fontRecord.GetName() : PlayerText.GetVariableFontName(fontName, fontRecord.FontStyle);
                
                if (hasLatinVariableReplacement)
                {
                    AddLatinTextToEmbed(fontName, fontRecord.FontStyle, textType, variableName);
                }
                AddTextToEmbed(fontName, fontRecord.FontStyle, "+-e.0123456789", textType, variableName);
                AddTextToEmbed(fontName, fontRecord.FontStyle, decodedText, textType, variableName);
                isFirstFont = false;
            }
            // WriteValue escapes the raw value again; the decoded text is used only to choose
            // glyphs.
            xmlWriter.WriteValue(xmlReader.Value);
        }

        private static void WriteStyledElement(XmlWriter xmlWriter, XmlReader xmlReader, FontRecord fontRecord, bool addStyle)
        {
            xmlWriter.WriteStartElement(xmlReader.Prefix, xmlReader.Name, xmlReader.NamespaceURI);
            // just rewrite attributes
            while (xmlReader.MoveToNextAttribute())
            {
                string value = xmlReader.Value;
                if (xmlReader.Name == "style")
                // modify font-family to use the actual resource name (FlashGprahpics uses the passed fontname which could be resolved)
                {
                    // The generated asset name goes first, followed by the original names. Union
                    // removes an original name only when it equals the annotated name exactly.
                    string fontNames = string.Join("','", new[] { Html5FontHelper.AnnotateHtml5FontName(fontRecord.GetName()) }.Union(fontRecord.FontNames));
                    // Replaces everything from "font-family: '" up to the last quote in the
                    // attribute, so any properties after the family list that contain quotes are
                    // swallowed too.
                    value = Regex.Replace(value, @"(font-family: ').*'", m => m.Groups[1] + fontNames + "'");
                    // An opening b or i tag that already has a style gets its font family here
                    // rather than in a second style attribute.
                    if (addStyle)
                    {
                        if (!value.Contains("font-family: '", StringComparison.Ordinal))
                        {
                            value = "font-family: '" + fontNames + "'; " + value;
                        }
                        addStyle = false;
                    }
                }

                xmlWriter.WriteAttributeString(xmlReader.Name, value);
            }
            xmlReader.MoveToElement();
            // Set for opening b and i tags only, so their text picks up the bold or italic
            // generated font. If the element already had a style attribute, the font family was
            // merged into it above.
            if (addStyle)
            {
                // we may add a new style attribute to set the new font name (FlashGraphics uses the passed fontname which could be resolved)
                string fontNames = string.Join("','", new[] { Html5FontHelper.AnnotateHtml5FontName(fontRecord.GetName()) }.Union(fontRecord.FontNames));
                string style = "font-family: '" + fontNames + "';";
                xmlWriter.WriteAttributeString("style", style);
            }
            // Empty elements produce no EndElement node from the reader, so they must be closed
            // here.
            if (xmlReader.IsEmptyElement)
            {
                xmlWriter.WriteEndElement();
            }
        }

        private static bool ReadItalicStyle(XmlReader xmlReader, FontRecord fontRecord)
        {
            switch (xmlReader.NodeType)
            {
                case XmlNodeType.Element:
                    fontRecord.FontStyle |= FontStyle.Italic;
                    return true;
                case XmlNodeType.EndElement:
                    fontRecord.FontStyle &= ~FontStyle.Italic;
                    break;
            }
            return false;
        }

        private static bool ReadBoldElement(XmlReader xmlReader, FontRecord fontRecord)
        {
            switch (xmlReader.NodeType)
            {
                case XmlNodeType.Element:
                    fontRecord.FontStyle |= FontStyle.Bold;
                    return true;
                case XmlNodeType.EndElement:
                    fontRecord.FontStyle &= ~FontStyle.Bold;
                    break;
            }
            return false;
        }

        private FontRecord ReadFontElement(XmlReader xmlReader, Stack<FontRecord> fontstack, FontRecord fontRecord)
        {
            switch (xmlReader.NodeType)
            {
                case XmlNodeType.Element:
                    // GetAttribute leaves the reader on the element, unlike MoveToAttribute, so
                    // the later attribute copy still sees every attribute.
                    // Every non-empty font or span pushes, even without a style or family, which
                    // keeps push and pop balanced.
                    if (!xmlReader.IsEmptyElement)
                    {
                        fontstack.Push(fontRecord);
                    }
                    var style = xmlReader.GetAttribute("style");
                    if (style == null)
                    {
                        break;
                    }

                    IList<string> fontNamesFromString = ExtractFontNamesFromString(style);
                    if (fontNamesFromString.Any())
                    {
                        fontRecord = new FontRecord(fontNamesFromString);
                    }
                    break;

                case XmlNodeType.EndElement:
                    fontRecord = fontstack.Pop();
                    break;
            }

            return fontRecord;
        }

        public void AddJsonTextToEmbed(ref string json, PlayerTextType textType, Func<string, bool> isTextVariable, ITextControl textControl, string linkId, Enums.TextDirection textDirection, TextRecords textRecords)
        {
            try
            {
                // A parse or processing failure leaves json unchanged. A missing "text" object
                // also leaves it untouched.
                var jObject = JObject.Parse(json);

                var result = AddJObjectTextToEmbedInternal(jObject, textType, isTextVariable, textControl, linkId, textDirection, textRecords);
                if (result == null)
                {
                    return;
                }

                json = JsonConvert.SerializeObject(result, new NumericValueConverter());

            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns the rewritten "text" object, or null when jObject has none. On an exception it
        /// returns the input jObject itself instead.
        /// </summary>
        public JObject AddJObjectTextToEmbed(JObject jObject, PlayerTextType textType, Func<string, bool> isTextVariable, ITextControl textControl, string linkId, Enums.TextDirection textDirection, TextRecords textRecords)
        {
            try
            {
                return AddJObjectTextToEmbedInternal(jObject, textType, isTextVariable, textControl, linkId, textDirection, textRecords);
            }
            catch (Exception)
            { }

            return jObject;
        }

        private JObject AddJObjectTextToEmbedInternal(JObject jObject, PlayerTextType textType, Func<string, bool> isTextVariable, ITextControl textControl, string linkId, Enums.TextDirection textDirection, TextRecords textRecords)
        {
            var fontTextMap = BuildFontTextMap(textRecords);

            // game characters get their own font and don't have actual code points
            if (textRecords?.TextElements != null)
            {
                // Glyph-index elements carry glyph ids in CodePoints rather than characters, so
                // they are added as glyphs under the element's own font and pixel size.
                foreach (var textElement in textRecords.TextElements.Where(te => te.UseGlyphIndex))
                {
                    var fr = new FontRecord([textElement.FontKey.FontName], textElement.FontKey.FontSizePixels);
                    var actualCodePoints = new string(textElement.CodePoints);
                    AddGlyphsToEmbed(fr, actualCodePoints, textType);
                }
            }

            var textProperty = jObject.Property("text", StringComparison.Ordinal);
            if (textProperty?.Value is not JObject text)
            {
                return null;
            }

            // the player has 'complex' script processing that we are going to bypass by not processing
            text.Add("direction", textDirection.ToCamelCaseString());

            // Stack levels: the Arial 12 base, then the default block style, then one entry per
            // block that is pushed and popped around its spans. Spans derive from the top entry
            // without pushing, so a span's style never leaks to the next span.
            Stack<FontRecord> fontstack = new Stack<FontRecord>();

            // push initial font record
            fontstack.Push(new FontRecord(["Arial"], 12));

            // set default font record
            var defaultBlockStyle = text.Property("defaultBlockStyle", StringComparison.Ordinal)?.Value as JObject;
            var baseSpanStyle = defaultBlockStyle?.Property("baseSpanStyle", StringComparison.Ordinal)?.Value as JObject;
            var fontRecord = UpdateFontRecord(fontstack.Peek(), baseSpanStyle);
            fontstack.Push(fontRecord);

            // Build a position-indexed lookup: for each TextPosition (UTF-16 offset),
            // collect the union of all font names from TextElements at that position.
            ILookup<int, string> fallbackFontsByPosition = null;
            if (textRecords?.TextElements != null)
            {
                fallbackFontsByPosition = textRecords.TextElements
                    .Where(te => te.FontKey?.FontName != null && te.TextPosition.HasValue)
                    .ToLookup(te => te.TextPosition.Value, te => te.FontKey.FontName);
            }

            // track the text position as we iterate through paragraph and span text elements
            int currentTextPosition = 0;

            foreach (var block in text.Property("blocks", StringComparison.Ordinal)?.Values().Cast<JObject>() ?? Enumerable.Empty<JObject>())
            {
                var blockStyle = block.Property("style", StringComparison.Ordinal)?.Value as JObject;
                baseSpanStyle = blockStyle?.Property("baseSpanStyle", StringComparison.Ordinal)?.Value as JObject;
                var spans = block.Property("spans", StringComparison.Ordinal)?.Values().Cast<JObject>().ToList() ?? Enumerable.Empty<JObject>().ToList();
                var listStyle = blockStyle?.Property("listStyle", StringComparison.Ordinal)?.Value as JObject;
                // The bullet takes the first span's style so it matches the leading text size, or
                // falls back to the block's base span style.
                var bulletStyle = (spans.FirstOrDefault()?.Property("style", StringComparison.Ordinal)?.Value ?? baseSpanStyle) as JObject;
                UpdateBulletFont(listStyle, fontstack.Peek(), textType, bulletStyle);

                // apply block 'style'
                fontRecord = UpdateFontRecord(fontstack.Peek(), baseSpanStyle);
                fontstack.Push(fontRecord);
                foreach (var span in spans)
                {
                    var spanStyle = span.Property("style", StringComparison.Ordinal)?.Value as JObject;
                    if (spanStyle == null)
                    {
                        spanStyle = new JObject();
                        // Spans without a style get an empty one, so font family and metrics can
                        // always be written into it.
                        span.Add("style", spanStyle);
                    }
                    fontRecord = UpdateFontRecord(fontstack.Peek(), spanStyle);

                    var spanText = span.Property("text", StringComparison.Ordinal)?.Value?.ToString() ?? string.Empty;
                    // Uppercasing is applied before embedding so the capital glyphs get embedded.
                    // Variable references keep their case so their names still resolve.
                    if (string.Equals(spanStyle?.Property("displayCase", StringComparison.Ordinal)?.Value?.ToString(), "upper", StringComparison.OrdinalIgnoreCase))
                    {
                        spanText = ToUpperExceptVarRefs(spanText);
                    }

                    // augment the font record with any fallback fonts from TextElements
                    // that cover the same text position as this span
                    if (fallbackFontsByPosition != null)
                    {
                        fontRecord = AugmentWithFallbackFonts(fontRecord, fallbackFontsByPosition, currentTextPosition, spanText.Length);
                    }

                    // update the span style fontInfo with updated fontFamily
                    // and adjusted font metrics based on the effective font
                    // (which may have changed due to fallback selection)
                    UpdateSpanStyleFontInfo(spanStyle, fontRecord, textControl);

                    // Positions are UTF-16 offsets. For example, spans "Ab" and "c" in the first
                    // block cover positions 0–1 and 2, and the next block starts at 4 because the
                    // separator takes 3.
                    AddTextToEmbed(spanText, fontRecord, textType, isTextVariable, currentTextPosition, fontTextMap);

                    currentTextPosition += spanText.Length;
                }
                fontstack.Pop();

                // paragraph separator occupies 1 UTF-16 unit in the original string
                currentTextPosition++;
            }
            return text;
        }

        /// <summary>
        /// Augments a span's font record with fallback font names from TextElements
        /// that overlap the same UTF-16 position range. This ensures glyphs that DW
        /// rendered with a fallback font (e.g. CJK) are embedded even if the span
        /// specifies a Latin-only font like Lato.
        /// <para>
        /// We check every UTF-16 position covered by the span and collect any TextElement
        /// font names that aren't already in the span's font record. Deduplication is
        /// case-insensitive to avoid false negatives from casing mismatches (e.g.
        /// "DotGothic16" vs "dotgothic16" on macOS).
        /// </para>
        /// </summary>
        /// <param name="fallbackFontsByPosition">
        /// A lookup keyed by UTF-16 position (as set in TextElement.TextPosition by
        /// TextController.ImbueTextPositions). Each key maps to the font name(s)
        /// from TextElements at that position.
        /// </param>
        private static FontRecord AugmentWithFallbackFonts(FontRecord spanFontRecord, ILookup<int, string> fallbackFontsByPosition, int spanTextPosition, int spanLength)
        {
            // Empty spans cover no positions, so the record is returned unchanged.
            if (spanLength == 0)
            {
                return spanFontRecord;
            }

            var existingFonts = new HashSet<string>(spanFontRecord.FontNames, StringComparer.OrdinalIgnoreCase);
            var extraFonts = new List<string>();
            var seenExtra = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // An ILookup returns an empty sequence for missing keys, so positions without text
            // elements need no check.
            for (int i = spanTextPosition; i < spanTextPosition + spanLength; i++)
            {
                foreach (string fontName in fallbackFontsByPosition[i])
                {
                    if (!existingFonts.Contains(fontName) && !seenExtra.Contains(fontName))
                    {
                        extraFonts.Add(fontName);
                        seenExtra.Add(fontName);
                    }
                }
            }

            if (extraFonts.Count == 0)
            {
                return spanFontRecord;
            }

            // preserve FontStyle (bold/italic) from the original span record
            var result = new FontRecord(spanFontRecord.FontNames.Concat(extraFonts), spanFontRecord.FontSize);
            // Fallback names are added after the span's own names, keeping the span's primary font
            // and size first.
            result.FontStyle = spanFontRecord.FontStyle;
            return result;
        }

        /// <summary>
        /// Builds a map of font name → characters actually rendered with that font,
        /// derived from TextRecords.TextElements. This is used at embed time to skip
        /// adding characters covered by fallback fonts to the primary font's character set.
        /// </summary>
        private Dictionary<string, HashSet<char>> BuildFontTextMap(TextRecords textRecords)
        {
            // Names are compared without regard to case, matching the deduplication in
            // AugmentWithFallbackFonts.
            var map = new Dictionary<string, HashSet<char>>(StringComparer.OrdinalIgnoreCase);
            if (textRecords?.TextElements == null)
            {
                return map;
            }

            foreach (var te in textRecords.TextElements)
            {
                if (te.FontKey?.FontName == null || te.ActualCodePoints == null)
                {
                    continue;
                }

                string fontName = te.FontKey.FontName;
                if (!map.TryGetValue(fontName, out var chars))
                {
                    chars = [];
                    map[fontName] = chars;
                }

                foreach (char c in te.ActualCodePoints)
                {
                    // Zero entries mark positions with no real code point and are not treated as
                    // characters.
                    if (c != '\0')
                    {
                        chars.Add(c);
                    }
                }
            }

            return map;
        }

        private void UpdateBulletFont(JObject listStyle, FontRecord baseFontRecord, PlayerTextType textType, JObject spanStyle)
        {
            // A missing "listType" value makes the comparison false, so the bullet is still
            // processed.
            if (listStyle == null || listStyle.Property("listType", StringComparison.Ordinal)?.Value.ToString() == ListType.None.ToString().ToCamelCase())
            {
                return;
            }

            var fontNames = baseFontRecord.FontNames.ToList();
            var bulletFont = listStyle.Property("bulletFont", StringComparison.Ordinal)?.Value?.ToString() ?? null;

            if (bulletFont != null)
            {
                fontNames.Clear();
                fontNames.AddRange(ParseFontFamilyNames(bulletFont));
            }

            // Parsing uses the current culture, so a value like "12.5" may fail under a
            // comma-decimal culture and fall back to the inherited size.
            bool parsedFontSize = float.TryParse(spanStyle?.Property("fontSize", StringComparison.Ordinal)?.Value?.ToString(), out float fontSize);
            if (!parsedFontSize)
            {
                fontSize = baseFontRecord.FontSize;
            }

            var parsedScale = float.TryParse(listStyle.Property("size", StringComparison.Ordinal)?.Value?.ToString(), out float scale);
            if (!parsedScale)
            {
                scale = 100;
            }

            // Example: a 20 pt span with a list size of 75 gives a 15 pt bullet; with no size the
            // bullet keeps the span size.
            fontSize = fontSize * (scale / 100.0f);

            var bulletFontRecord = new FontRecord(fontNames, fontSize);
            var bulletChar = listStyle.Property("bulletChar", StringComparison.Ordinal)?.Value?.ToObject<char>();
            if (bulletChar.HasValue)
            {
                AddTextToEmbed(bulletChar.ToString(), bulletFontRecord, textType, s => false);
                // The bullet font is written back only when a bullet character exists.
                // A missing "bulletFont" property is added first.
                EnsureProperty(listStyle, "bulletFont");
                listStyle.Property("bulletFont", StringComparison.Ordinal).Value = BuildOrderedFontFamilyList(bulletFontRecord);
            }
        }

        /// <summary>
        /// Builds an ordered font family list string suitable for embedding in player text JSON.
        /// The first entry is the player set font generated name, followed by the original font names.
        /// When setting a font family for a text span, these names will be used in order to determine
        /// which font to use. They are used to replace and add styling attributes for the font during parsing
        /// by the player text controller.
        /// </summary>
        /// <param name="fontRecord">The font record containing font names and style.</param>
        /// <returns>A string representing the ordered font family list, with each font name enclosed in double quotes and separated by commas.</returns>
        private static string BuildOrderedFontFamilyList(FontRecord fontRecord)
        {
            var annotated = fontRecord.FontNames.Select(f => Html5FontHelper.AnnotateHtml5FontName(PlayerText.GetVariableFontName(f, fontRecord.FontStyle)));
            var unannotated = fontRecord.FontNames;
            // Example: names Lato and Arial produce the two generated names in quotes first, then
            // "Lato","Arial".
            return "\"" + string.Join("\",\"", annotated.Concat(unannotated)) + "\"";
        }

        /// <summary>
        /// Updates the span style object to reflect the specified font record, including font family, metrics, and style

        /// attributes.
        /// </summary>
        /// <remarks>This method ensures the JSON representation of the span style includes accurate font
        /// information based on the provided font record. If the font record specifies synthetic italic styling, an
        /// additional property is added to indicate that the italic style should be overridden. Use this method when
        /// updating UI or serialization logic that requires precise control over font rendering and metrics.</remarks>
        /// <param name="spanStyle">A JSON object representing the style properties for a text span. This object is modified to include font
        /// family and metric information corresponding to the selected font.</param>
        /// <param name="spanFontRecord">The font record containing font family names, size, and style information to apply to the span.</param>
        /// <param name="textControl">The text control instance used to retrieve font metrics for the specified font and style.</param>
        private static void UpdateSpanStyleFontInfo(JObject spanStyle, FontRecord spanFontRecord, ITextControl textControl)
        {
            EnsureProperty(spanStyle, "fontFamily");
            spanStyle.Property("fontFamily", StringComparison.Ordinal).Value = BuildOrderedFontFamilyList(spanFontRecord);

            // Metrics come from the first name only, so after fallback augmentation they still
            // describe the span's primary font.
            var fontMetrics = textControl.GetFontMetrics(spanFontRecord.FontNames.First(), spanFontRecord.FontStyle, spanFontRecord.FontSize);

            // Add throws if the style already contains these properties, so each span style can be
            // processed only once.
            spanStyle.Add(new JProperty("ascent", fontMetrics.Ascent));
            spanStyle.Add(new JProperty("descent", fontMetrics.Descent));
            spanStyle.Add(new JProperty("leading", fontMetrics.LineGap));
            spanStyle.Add(new JProperty("underlinePosition", fontMetrics.UnderlinePosition));
            spanStyle.Add(new JProperty("underlineThickness", fontMetrics.UnderlineThickness));
            spanStyle.Add(new JProperty("xHeight", fontMetrics.XHeight));

            // if the span specifies italic style (synthetic italic) then we need to
            // also specify the attribute(s), which for some reason (doesn't affect embedded fonts)
            // are not needed, but stop the player from further emboldening it
            var simulations = DirectWrite.GetFontSimulations(spanFontRecord.FontNames.First(), spanFontRecord.FontStyle);
            if (spanFontRecord.FontStyle.HasFlag(FontStyle.Italic) && !simulations.HasFlag(FontStyle.Italic))
            {
                EnsureProperty(spanStyle, "fontIsItalic");
                spanStyle.Property("fontIsItalic", StringComparison.Ordinal).Value = false;
            }
        }

        private static void EnsureProperty(JObject jObject, string propertyName)
        {
            // Name comparison here is case-sensitive, matching the ordinal lookups that follow.
            if (jObject.Properties().All(p => p.Name != propertyName))
            {
                jObject.Add(new JProperty(propertyName, ""));
            }            
        }

        private static List<string> ParseFontFamilyNames(string fontFamilyString)
        {
            var fontNames = new List<string>();
            var names = fontFamilyString.Split([','], StringSplitOptions.RemoveEmptyEntries)
                .Select(f => f.Trim().Trim('"', '\''))
                .Where(f => !string.IsNullOrEmpty(f))
                .ToList();

            fontNames.AddRange(names);

            // For Tahoma, Geneva, that maps to Tahoma, but that may not be a
            // DirectWrite family name. So we need it to also embed the font family.
            if (names.Any())
            {
                var fontData = DirectWrite.GetMatchingFontData(names[0], FontStyle.Regular);
                // The matched family is added only when it differs by exact case from the first
                // requested name.
                if (fontData != null && !string.IsNullOrEmpty(fontData.FamilyName) && !fontData.FamilyName.Equals(names[0], StringComparison.Ordinal))
                {
                    fontNames.Add(fontData.FamilyName);
                }
            }

            return fontNames;
        }

        private static FontRecord UpdateFontRecord(FontRecord fontRecord, JObject spanStyle)
        {
            var fontNames = fontRecord.FontNames.ToList();
            FontStyle fontStyle = fontRecord.FontStyle;
            float fontSize = fontRecord.FontSize;

            var fontFamilyString = spanStyle?.Property("fontFamily", StringComparison.Ordinal)?.Value?.ToString() ?? null;
            if (fontFamilyString != null)
            {
                fontNames.Clear();
                fontNames.AddRange(ParseFontFamilyNames(fontFamilyString));
            }

            var fontSizeString = spanStyle?.Property("fontSize", StringComparison.Ordinal)?.Value?.ToString() ?? null;
            if (fontSizeString != null)
            {
                // A size that cannot be parsed keeps the inherited size.
                if (!float.TryParse(fontSizeString, out fontSize))
                {
                    fontSize = fontRecord.FontSize;
                }
            }

            // An explicit false clears inherited bold. A missing value keeps the inherited flag,
            // and an explicit true sets it. Non-boolean values throw on the cast.
            if (spanStyle != null && !(bool)(spanStyle.Property("fontIsBold", StringComparison.Ordinal)?.Value ?? true))
            {
                fontStyle &= ~FontStyle.Bold;
            }

            var fontIsBold = spanStyle != null && (bool)(spanStyle.Property("fontIsBold", StringComparison.Ordinal)?.Value ?? false);
            fontStyle |= fontIsBold ? FontStyle.Bold : FontStyle.Regular;

            if (spanStyle != null && !(bool)(spanStyle.Property("fontIsItalic", StringComparison.Ordinal)?.Value ?? true))
            {
                fontStyle &= ~FontStyle.Italic;
            }

            var fontIsItalic = spanStyle != null && (bool)(spanStyle.Property("fontIsItalic", StringComparison.Ordinal)?.Value ?? false);
            fontStyle |= fontIsItalic ? FontStyle.Italic : FontStyle.Regular;

            return new FontRecord(fontNames, fontSize) { FontStyle = fontStyle };
        }

        private void AddTextToEmbed(string text, FontRecord fontRecord, PlayerTextType textType, Func<string, bool> isTextVariable, int textPosition = -1, Dictionary<string, HashSet<char>> fontTextMap = null)
        {
            // N.B. currently the player does not support displaying a string of 
            // Latin characters as it does with digits.This means that Latin characters
            // will need to be substituted if the variable is rendered in the generated
            // font
            var isLatinVariableReplacement = (text.StartsWith("&_player.", StringComparison.Ordinal) || text.StartsWith("&_playerVars.", StringComparison.Ordinal)) && text.Length > 2 && isTextVariable(text[1..^1]);
            var hasLatinVariableReplacement = isLatinVariableReplacement || VarRefTokenRegex.Matches(text).Cast<Match>().Any(m => m.Groups.Count > 1 && isTextVariable(m.Groups[1].Value));
            // The map is used only when there is a real position, so bullets and other calls
            // without positions embed the full text in every font.
            var haveFontTextMap = fontTextMap != null && fontTextMap.Count > 0 && textPosition >= 0;

            bool isFirstFont = true;
            foreach (string fontName in fontRecord.FontNames)
            {
                string variableName = isFirstFont ? fontRecord.GetName() : PlayerText.GetVariableFontName(fontName, fontRecord.FontStyle);

                if (hasLatinVariableReplacement)
                {
                    AddLatinTextToEmbed(fontName, fontRecord.FontStyle, textType, variableName);
                }

                // always embed +-e.0123456789 for measurement
                AddTextToEmbed(fontName, fontRecord.FontStyle, PlayerTextForMeasurement, textType, variableName);
                AddTextToEmbed(fontName, fontRecord.FontStyle, "+-e.0123456789", textType, variableName);

                // For non-primary fonts with a text map, skip text that will be
                // rendered by a fallback font — its própria font shouldn't carry it
                if (haveFontTextMap && fontTextMap.TryGetValue(fontName, out var coveredChars))
                {
                    string filtered = new string([.. text.Where(coveredChars.Contains).Distinct()]);
                    if (!string.IsNullOrEmpty(filtered))
                    {
                        AddTextToEmbed(fontName, fontRecord.FontStyle, filtered, textType, variableName);
                    }
                }
                else if (isFirstFont || !haveFontTextMap)
                {
                    AddTextToEmbed(fontName, fontRecord.FontStyle, text, textType, variableName);
                }
                isFirstFont = false;
            }
        }
        
        private void AddGlyphsToEmbed(FontRecord fontRecord, string glyphIndices, PlayerTextType textType)
        { 
            AddGlyphsToEmbed(fontRecord.FontNames.First(), fontRecord.FontStyle, glyphIndices, textType, fontRecord.GetName());
        }

        public void AddLatinTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, string assetName)
        {
            AddTextToEmbed(fontName, fontStyle, FontGenerator.GetCharacterRangeAsString(CharacterRange.Upper), textType, assetName);
            AddTextToEmbed(fontName, fontStyle, FontGenerator.GetCharacterRangeAsString(CharacterRange.Lower), textType, assetName);
            AddTextToEmbed(fontName, fontStyle, FontGenerator.GetCharacterRangeAsString(CharacterRange.Extra), textType, assetName);
            AddTextToEmbed(fontName, fontStyle, FontGenerator.GetCharacterRangeAsString(CharacterRange.Punctuation), textType, assetName);
        }

        private IList<string> ExtractFontNamesFromString(string value)
        {
            // Captures up to the first comma or quote followed by ';', so with several families
            // the capture usually holds only the first name.
            var match = Regex.Match(value, @"font-family: '(.*?)[,'];");
            return match.Success ? match.Groups[1].Value.Split(',').Select(name => name.Trim('\'')).ToList() : new List<string>();
        }

        internal static string ToUpperExceptVarRefs(string text)
        {
            var sb = new StringBuilder(text.Length);
            int lastVarEnd = 0;

            foreach (Match m in VarRefTokenRegex.Matches(text))
            {
                // Uppercasing is invariant, so output does not depend on the machine's culture,
                // for example Turkish dotted I.
                sb.Append(text.Substring(lastVarEnd, m.Index - lastVarEnd).ToUpperInvariant());
                sb.Append(m.Value);
                lastVarEnd = m.Index + m.Length;
            }

            sb.Append(text.Substring(lastVarEnd).ToUpperInvariant());
            return sb.ToString();
        }

        private static void settings_ValidationEventHandler(object sender, ValidationEventArgs e)
        { }

        public void AddTextToEmbed(string fontName, FontStyle fontStyle, string text, string glyphIndices, string actualCodePoints, PlayerTextType textType, string assetName = null)
        {
            foreach (var embedDefinition in FontDefinitions)
            {
                // Matches on the asset name, or the font name when there is none, without regard
                // to case, plus style and text type. The first match wins.
                if (string.Compare(embedDefinition.AssetName, assetName ?? fontName, StringComparison.OrdinalIgnoreCase) == 0 && embedDefinition.FontStyle == fontStyle && embedDefinition.TextType == textType)
                {
                    embedDefinition.AppendText(text, glyphIndices, actualCodePoints);
                    return;
                }
            }
            FontDefinitions.Add(new PlayerFontEmbedDefinition(fontName, fontStyle, text, glyphIndices, actualCodePoints, textType, assetName));
        }

        private void AddGlyphsToEmbed(string fontName, FontStyle fontStyle, string extraGlyphs, PlayerTextType textType, string assetName = null)
        {
            foreach (var embedDefinition in FontDefinitions)
            {
                if (string.Compare(embedDefinition.AssetName, assetName ?? fontName, StringComparison.OrdinalIgnoreCase) == 0 && embedDefinition.FontStyle == fontStyle && embedDefinition.TextType == textType)
                {
                    // we don't have characters, but we do have glyph indices
                    embedDefinition.AppendGlyphs(extraGlyphs);
                    return;
                }
            }
            FontDefinitions.Add(new PlayerFontEmbedDefinition(fontName, fontStyle, extraGlyphs, textType, assetName));
        }

        public void AddTextToEmbed(string fontName, FontStyle fontStyle, string text, PlayerTextType textType, string assetName = null)
        {
            // Plain text has no glyph indices or code points, so zero-filled strings of the same
            // length keep the three parallel strings aligned.
            string emptyGlyphIndices = new('\0', text.Length);
            AddTextToEmbed(fontName, fontStyle, text, emptyGlyphIndices, emptyGlyphIndices, textType, assetName);
        }

        public void AddTextToEmbed(string fontName, FontStyle fontStyle, PlayerTextType textType, params CharacterRange[] characterRanges)
        {
            foreach (var embedDefinition in FontDefinitions)
            {
                // This overload matches on FontName, not AssetName, and considers only entries
                // that already have ranges.
                if (string.Compare(embedDefinition.FontName, fontName, StringComparison.OrdinalIgnoreCase) == 0 && embedDefinition.FontStyle == fontStyle && embedDefinition.TextType == textType && embedDefinition.CharacterRanges != null && embedDefinition.CharacterRanges.Length > 0)
                {
                    List<CharacterRange> characterRangeList = new List<CharacterRange>(embedDefinition.CharacterRanges);
                    foreach (CharacterRange characterRange in characterRanges)
                    {
                        if (!characterRangeList.Contains(characterRange))
                        {
                            // If any requested range is missing, a new definition is added with
                            // all requested ranges, not just the missing ones. Duplicates can
                            // follow across calls.
                            FontDefinitions.Add(new PlayerFontEmbedDefinition(fontName, fontStyle, characterRanges, textType, null));
                            break;
                        }
                    }
                    return;
                }
            }
            FontDefinitions.Add(new PlayerFontEmbedDefinition(fontName, fontStyle, characterRanges, textType, null));
        }

        public List<FontDefinition> GetFontDefinitions(PlayerTextType textType)
        {
            List<FontDefinition> list = new(FontDefinitions.Count);
            for (int i = 0; i < FontDefinitions.Count; ++i)
            {
                PlayerFontEmbedDefinition item = FontDefinitions[i];
                if (item.TextType == textType)
                {
                    if (item.CharacterRanges != null && item.CharacterRanges.Length > 0)
                    {
                        list.Add(new FontDefinition(item.FontName, item.FontStyle, item.CharacterRanges));
                    }
                    // An entry can yield two definitions, one for its ranges and one for its text,
                    // when it has both.
                    if (item.Text.Any())
                    {
                        list.Add(new FontDefinition(item.FontName, item.FontStyle, item.Text, item.AssetName, item.ExtraGlyphs));
                    }
                }
            }
            return list;
        }

        private sealed class FontRecord
        {
            public IEnumerable<string> FontNames { get; }

            public FontStyle FontStyle { get; set; }

            public float FontSize { get; }

            public FontRecord(IEnumerable<string> fontNames, float fontSize = 0)
            {
                FontSize = fontSize;
                // The names are copied into a new collection, so later changes to the source list
                // do not affect the record.
                FontNames = [.. fontNames];
                FontStyle = FontStyle.Regular;
            }

            /// <summary>
            /// The generated name depends on the first font and the current style, so changing
            /// FontStyle afterwards changes the asset name.
            /// </summary>
            public string GetName() => PlayerText.GetVariableFontName(FontNames.First(), FontStyle);
        }
    }
}
