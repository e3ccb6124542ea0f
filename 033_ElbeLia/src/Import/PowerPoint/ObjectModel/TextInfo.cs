using System.Drawing;
using System.Xml;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    ///   Contains data that represents a Text Info.
    /// </summary>
    internal sealed class TextInfo
    {
        /// <summary>
        ///   Gets a string that represents the line escaped text of a text range.
        /// </summary>
        private string LineEscapedText { get; set; }

        /// <summary>
        ///   Gets a string that represents unescaped text of a text range.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        ///   Gets an array of unescaped text lines in a text range.
        /// </summary>
        public string[] Lines => LineEscapedText.Split(new[] { "&#11;" }, System.StringSplitOptions.None);

        /// <summary>
        ///   Gets the bounds of a text.
        /// </summary>
        public RectangleF Bounds { get; private set; }

        /// <summary>
        ///   Gets an integral value that indicates the text language.
        /// </summary>
        public int LanguageId { get; private set; }

        /// <summary>
        ///   Gets FontInfo object which represents font properties of the text.
        /// </summary>
        public FontInfo FontInfo { get; private set; }

        /// <summary>
        /// LineEscapedText keeps the "&amp;#11;" markers so that Lines can split on them; Text goes
        /// on to drop them.
        /// </summary>
        public TextInfo(XmlNode textNode)
        {
            // Spaces and tabs are unescaped first, so the two values differ only in how line
            // breaks are handled.
            string text = XmlParser.ParseChildNodeAsString(textNode, "String");
            text = StringEscaper.ReplaceEscapedSpaces(text);
            text = StringEscaper.ReplaceEscapedTabs(text);
            LineEscapedText = text;

            // Use this now, since the string has been run through the
            // XML parser, the new lines are acutal non-escaped lines
            text = StringEscaper.ReplaceEscapedLines(text);
            Text = text;

            FontInfo = new FontInfo(textNode);
            LanguageId = XmlParser.ParseChildNodeAsInt(textNode, "LanguageID");
        }
    }
}
