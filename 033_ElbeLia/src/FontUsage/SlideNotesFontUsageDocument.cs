/*
 * Decides whether a slide-notes document state has visible text spans with no explicit font
 * family, and writes a given family onto those spans. Both public methods parse the state with
 * DocumentStateHelper, pick spans with IsVisibleTextSpan, and treat a span as font-less when
 * GetEffectiveExplicitFontFamily returns null. That helper checks the span's own Style first, then
 * the Style of a direct Block parent.
 */
using System.Linq;
using System.Xml.Linq;

namespace ElbeLia.FontUsage
{
    /// <summary>
    /// Analyzes and updates the font families of visible text spans in a slide-notes document state.
    /// </summary>
    internal static class SlideNotesFontUsageDocument
    {
        private const string BlockElementName = "Block";
        private const string FontFamilyAttributeName = "FontFamily";
        private const string BaseSpanStyleElementName = "BaseSpanStyle";
        private const string SpanElementName = "Span";
        private const string StyleElementName = "Style";
        private const string TextAttributeName = "Text";

        /// <summary>
        /// Returns True when any visible text run inherits its font family, or when the document state cannot be parsed.
        /// </summary>
        public static bool UsesDefaultFontFace(string documentState)
        {
            // A null or empty state counts as having no default-font text, but a state the parser
            // rejects counts as using it.
            if (string.IsNullOrEmpty(documentState))
            {
                return false;
            }

            var document = Zaldaren.Text.DocumentStateHelper.ParseXDocument(documentState);
            if (document == null)
            {
                return true;
            }

            // Any stops at the first visible span whose family resolves to null.
            return document
                .Descendants()
                .Where(IsVisibleTextSpan)
                .Any(span => GetEffectiveExplicitFontFamily(span) == null);
        }

        /// <summary>
        /// Writes an explicit font family only onto visible text runs that otherwise inherit it.
        /// </summary>
        public static string ApplyFontFaceToDefaultSpans(string documentState, string fontName)
        {
            // A blank font name would write nothing useful, so the input comes back untouched.
            if (string.IsNullOrWhiteSpace(fontName))
            {
                return documentState;
            }

            var document = Zaldaren.Text.DocumentStateHelper.ParseXDocument(documentState);
            if (document == null)
            {
                return documentState;
            }

            var changed = false;
            foreach (var span in document
                .Descendants()
                .Where(IsVisibleTextSpan)
                .Where(span => GetEffectiveExplicitFontFamily(span) == null))
            {
                // The first existing Style child is reused, so other style attributes on the span
                // are kept.
                var styleElement = span.Elements().FirstOrDefault(element => element.Name == StyleElementName);
                if (styleElement == null)
                {
                    styleElement = new XElement(StyleElementName);
                    span.Add(styleElement);
                }

                styleElement.SetAttributeValue(FontFamilyAttributeName, fontName);
                changed = true;
            }

            // When no span was updated, the caller gets its own string back rather than a
            // re-serialized copy.
            return changed ? document.ToString() : documentState;
        }

        private static string GetEffectiveExplicitFontFamily(XElement span)
        {
            var spanFontFamily = span.Elements()
                .FirstOrDefault(element => element.Name == StyleElementName)?
                .Attribute(FontFamilyAttributeName)?.Value;
            if (!string.IsNullOrWhiteSpace(spanFontFamily))
            {
                return spanFontFamily;
            }

            // Only a span whose direct parent is a Block inherits from it; a span nested deeper
            // gets no paragraph fallback.
            var paragraph = span.Parent?.Name == BlockElementName ? span.Parent : null;
            var paragraphStyle = paragraph?.Elements()
                .FirstOrDefault(element => element.Name == StyleElementName);
            var paragraphFontFamily =
                paragraphStyle?.Elements()
                    .FirstOrDefault(element => element.Name == BaseSpanStyleElementName)?
                    .Attribute(FontFamilyAttributeName)?.Value ??
                paragraphStyle?.Attribute(FontFamilyAttributeName)?.Value;

            return string.IsNullOrWhiteSpace(paragraphFontFamily) ? null : paragraphFontFamily;
        }

        private static bool IsVisibleTextSpan(XElement span)
        {
            // Spans with missing or whitespace-only Text are not visible and are never counted or
            // changed.
            return span.Name == SpanElementName && !string.IsNullOrWhiteSpace(span.Attribute(TextAttributeName)?.Value);
        }
    }
}
