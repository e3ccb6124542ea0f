/*
 * Describes an inline text-input stage object: a binding target for what the user types, numeric
 * and multiline modes, a character limit, font, colour, alignment and text margins. State lives in
 * private fields with defaults (font size 14, the "_sans" font, margins of 2), and the
 * constructors overwrite only the input modes, limit, size and colour. The text colour is held as
 * a packed 0xRRGGBB integer and crosses serialization as a "0x"-prefixed hex string. Some values
 * take different names or different members in XML and in JSON, so the two formats do not carry
 * the same set.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Newtonsoft.Json;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Provides inline input functionality to slides.
    /// Exposes a text input with configurable font, alignment and margins, binding the user's input to a named target.
    /// </summary>
    public sealed class bwObjTextInput : bwStageObject
    {
        public const string XML_NODE_NAME = "textinput";

        private string m_strBindTo = "";
        private double m_nFontSize = 14;
        private bool m_bNumeric;
        private bool m_bMultiline;
        private int m_nMaxChars;
        private string m_strFont = "_sans";
        private int m_nTextColor;
        private bool m_bBold;
        private bool m_bItalic;
        private bool m_bRTL;
        private eAlign m_eAlign;
        private eVAlign m_eVAlign;
        /// <summary>
        /// Margins default to 2 on each side, and no constructor changes them.
        /// </summary>
        private int m_nTextMarginLeft = 2;
        private int m_nTextMarginRight = 2;
        private int m_nTextMarginTop = 2;
        private int m_nTextMarginBottom = 2;

        public bwObjTextInput()
        {
        }

        public bwObjTextInput(DrawingTheme drawingTheme) : base(drawingTheme)
        {
        }

        public bwObjTextInput(string strId,
            int nXPos,
            int nYPos,
            int nWidth,
            int nHeight,
            int nDepth,
            bool bNumeric,
            bool bMultiline,
            int nMaxChars,
            double nFontSize,
            string strTextColor,
            bool bResume = false) : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_bNumeric = bNumeric;
            m_bMultiline = bMultiline;
            m_nMaxChars = nMaxChars;
            m_nFontSize = nFontSize;
            // Goes through the TextColor setter, so strTextColor must be non-null and carry a
            // two-character prefix before its hex digits, as in "0x336699".
            TextColor = strTextColor;
        }

        public bwObjTextInput(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, bool bNumeric,
            bool bMultiline, int nMaxChars, int nFontSize, Color clrText, bool bResume = false) : base(strId, nXPos,
            nYPos, nWidth, nHeight, nDepth, bResume)
        {
            m_bNumeric = bNumeric;
            m_bMultiline = bMultiline;
            m_nMaxChars = nMaxChars;
            m_nFontSize = nFontSize;
            // Packs the colour as 0xRRGGBB and drops alpha: R=255, G=128, B=0 gives 0xFF8000,
            // which TextColor then reports as "0xFF8000".
            m_nTextColor = (clrText.B | (clrText.G << 8) | (clrText.R << 16));
        }

        [XmlAttribute("bindto")]
        [JsonProperty(PropertyName = "bindto")]
        public string BindTo
        {
            get => m_strBindTo;
            set => m_strBindTo = value;
        }

        [XmlAttribute("align")]
        public eAlign Align
        {
            get => m_eAlign;
            set => m_eAlign = value;
        }

        [XmlAttribute("verticalAlign")]
        public eVAlign VerticalAlign
        {
            get => m_eVAlign;
            set => m_eVAlign = value;
        }

        [XmlAttribute("rtl")]
        public bool RTL
        {
            get => m_bRTL;
            set => m_bRTL = value;
        }

        [XmlAttribute("numeric")]
        public bool Numeric
        {
            get => m_bNumeric;
            set => m_bNumeric = value;
        }

        [XmlAttribute("multiline")]
        public bool Multiline
        {
            get => m_bMultiline;
            set => m_bMultiline = value;
        }

        [XmlAttribute("maxchars")]
        [JsonProperty(PropertyName = "maxchars")]
        public int MaxChars
        {
            get => m_nMaxChars;
            set => m_nMaxChars = value;
        }

        /// <summary>
        /// XmlIgnore makes XmlSerializer skip this property, and it has no explicit JSON name.
        /// </summary>
        [XmlAttribute("placeholder")]
        [XmlIgnore]
        public string Placeholder { get; set; }

        /// <summary>
        /// The same reference goes by different names in each format: the element altTextL10nRef in
        /// XML and placeholderL10nRef in JSON.
        /// </summary>
        [XmlElement("altTextL10nRef")]
        [JsonProperty(PropertyName = "placeholderL10nRef")]
        public bwLanguageTextReference PlaceholderRef { get; set; }

        [XmlAttribute("fontsize")]
        [JsonProperty(PropertyName = "fontsize")]
        public double FontSize
        {
            get => m_nFontSize;
            set => m_nFontSize = value;
        }

        [XmlAttribute("textcolor")]
        [JsonProperty(PropertyName = "textcolor")]
        public string TextColor
        {
            // Pads to at least six upper-case hex digits after "0x": the default 0 reads
            // "0x000000", and 255 reads "0x0000FF".
            get => string.Format("0x{0:X6}", m_nTextColor);
            // Discards the first two characters unchecked and parses the rest as hex, so
            // "0xff8000" stores 16744448. A null value, or non-hex digits after the prefix,
            // throws.
            set => m_nTextColor = int.Parse(value.Substring(2), NumberStyles.HexNumber);
        }

        [XmlAttribute("bold")]
        public bool Bold
        {
            get => m_bBold;
            set => m_bBold = value;
        }

        /// <summary>
        /// XmlIgnore keeps italic out of XML serialization.
        /// </summary>
        [XmlAttribute("italic")]
        [XmlIgnore]
        public bool Italic
        {
            get => m_bItalic;
            set => m_bItalic = value;
        }

        /// <summary>
        /// FontName and Html5FontName share the name "font". XML reads and writes FontName because
        /// Html5FontName is XML-ignored, while JSON writes Html5FontName because FontName is
        /// JSON-ignored. The two values are stored separately and nothing here keeps them in step.
        /// </summary>
        [XmlAttribute("font")]
        [JsonIgnore]
        public string FontName
        {
            get => m_strFont;
            set => m_strFont = value;
        }

        [XmlAttribute("font")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "font")]
        public string Html5FontName { get; set; }

        [XmlAttribute("marginleft")]
        [JsonProperty(PropertyName = "marginleft")]
        public int TextMarginLeft
        {
            get => m_nTextMarginLeft;
            set => m_nTextMarginLeft = value;
        }

        [XmlAttribute("marginright")]
        [JsonProperty(PropertyName = "marginright")]
        public int TextMarginRight
        {
            get => m_nTextMarginRight;
            set => m_nTextMarginRight = value;
        }

        [XmlAttribute("margintop")]
        [JsonProperty(PropertyName = "margintop")]
        public int TextMarginTop
        {
            get => m_nTextMarginTop;
            set => m_nTextMarginTop = value;
        }

        [XmlAttribute("marginbottom")]
        [JsonProperty(PropertyName = "marginbottom")]
        public int TextMarginBottom
        {
            get => m_nTextMarginBottom;
            set => m_nTextMarginBottom = value;
        }
    }
}
