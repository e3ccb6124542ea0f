/*
 * Turns a PowerPoint text node into a font description, or builds one from a name, size, style and
 * colour. The XML constructor reads prefixed attributes for names, weight, underline, caps and
 * strike, plus a solid colour or a set of gradient blends when a GradientStops child exists. Name
 * picks the Far East, complex-script or Latin face from the stored language ID. GetColor and
 * GetThemeColor prefer an explicitly given colour, then the gradient's dominant blend, then the
 * solid ColorInfo. CreateDefaultFontInfo scans a text frame's Text nodes and forces all-caps or
 * small-caps only when every node agrees.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Xml;
using Zaldaren.Design;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    internal sealed class FontInfo
    {
        /// <summary>
        /// Stays Color.Empty unless the name/size/style/colour constructor supplies a value;
        /// GetColor treats Empty as "not given".
        /// </summary>
        private Color color = Color.Empty;

        public FontInfo(XmlNode textNode): this(textNode, string.Empty)
        {
        }

        /// <summary>
        /// Every attribute name is built as prefix + base name, so an empty prefix reads
        /// "FontName", "FontBold" and so on.
        /// </summary>
        public FontInfo(XmlNode textNode, string prefix)
        {
            NameLatin = XmlParser.ParseAttributeAsString(textNode, string.Concat(prefix, "FontName"));
            NameComplexScript = XmlParser.ParseAttributeAsString(textNode, string.Concat(prefix, "FontNameComplexScript"));
            NameFarEast = XmlParser.ParseAttributeAsString(textNode, string.Concat(prefix, "FontNameFarEast"));
            // The language is read from a child node, not an attribute, and takes no prefix.
            MsoLanguageId = (MsoLanguageID)XmlParser.ParseChildNodeAsInt(textNode, "LanguageID");
            Bold = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "FontBold"));
            Italic = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "FontItalic"));
            // A missing underline attribute yields 0, which is cast straight to the enum.
            int num = XmlParser.ParseAttributeAsInt(textNode, string.Concat(prefix, "FontUnderline"), 0);
            MsoTextUnderlineType = (MsoTextUnderlineType)num;
            UnderlineColor = XmlParser.ParseAttributeAsColor(textNode, string.Concat(prefix, "UnderlineColor"), Color.Black);
            Subscript = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "FontSubscript"));
            Superscript = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "FontSuperscript"));
            Size = XmlParser.ParseAttributeAsFloat(textNode, string.Concat(prefix, "FontSize"));
            // With a GradientStops child the solid ColorInfo is left null, and without one the
            // blend list stays null; the colour getters test the blend list to choose between
            // them.
            var flag = textNode.SelectSingleNode("GradientStops") != null;
            if (flag)
            {
                GradientColorInfoBlends = new System.Collections.Generic.List<GradientColorInfoBlend>();
                ReadOnlyCollection<GradientStopInfo> gradientStopInfos = GradientStopInfo.GetGradientStopInfos(textNode);
                // Each adjacent pair of stops adds two blends that share one factor. For stops at
                // 0, 0.3 and 1.0 the factors are 0.15 and 0.35, giving blends (0.15, c0), (0.15,
                // c1), (0.35, c1), (0.35, c2).
                for (var i = 0; i < gradientStopInfos.Count-1; i++) {
                    GradientStopInfo gradientStopInfo1 = gradientStopInfos[i];
                    GradientStopInfo gradientStopInfo2  = gradientStopInfos[i+1];

                    float stop1Position = gradientStopInfo1.Position;
                    float stop2Position = gradientStopInfo2.Position;

                    var gradientColorInfo1 = gradientStopInfo1.ColorInfo;
                    var gradientColorInfo2 = gradientStopInfo2.ColorInfo;

                    // Half the distance between the two stops, so a wider gap between stops gives
                    // a larger weight.
                    var factor = (stop2Position - stop1Position) / 2;
                    var blend1 = new GradientColorInfoBlend(factor, gradientColorInfo1);
                    var blend2 = new GradientColorInfoBlend(factor, gradientColorInfo2);

                    GradientColorInfoBlends.Add(blend1);
                    GradientColorInfoBlends.Add(blend2);
                }
            }
            else
            {
                ColorInfo = new ColorInfo(textNode, string.Concat(prefix, "FontColorType"),
                    string.Concat(prefix, "FontColor"), true);
            }

            var caps = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "Caps"));
            var allCaps = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "Allcaps"));
            var smallCaps = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "Smallcaps"));
            MsoTextCaps = MsoTextCaps.msoNoCaps;
            // Caps only changes the result when the Caps flag is set; All caps then wins over
            // Small caps, and otherwise it stays msoNoCaps.
            if (caps)
            {
                if (allCaps)
                {
                    MsoTextCaps = MsoTextCaps.msoAllCaps;
                }
                else if (smallCaps)
                {
                    MsoTextCaps = MsoTextCaps.msoSmallCaps;
                }
            }

            var strike = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "Strike"));
            var strikethrough = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "Strikethrough"));
            var doubleStrikethrough =
                XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "DoubleStrikeThrough"));
            MsoTextStrike = MsoTextStrike.msoNoStrike;
            // Same pattern as caps: Strike must be true, single strike wins over double, and
            // otherwise there is no strike.
            if (strike)
            {
                if (strikethrough)
                {
                    MsoTextStrike = MsoTextStrike.msoSingleStrike;
                }
                else if (doubleStrikethrough)
                {
                    MsoTextStrike = MsoTextStrike.msoDoubleStrike;
                }
            }

            Highlight = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "Highlight"));
            Shadow = XmlParser.ParseAttributeAsBool(textNode, string.Concat(prefix, "Shadow"));
        }

        /// <summary>
        /// Leaves the language, alternate names, colour info and gradient unset, so Name returns
        /// the given name and the colour getters return the given colour.
        /// </summary>
        public FontInfo(string name, float size, FontStyle style, Color color)
        {
            NameLatin = name;
            Size = size;
            // Each FontStyle flag is tested by masking, so a combined style such as Bold |
            // Underline sets both matching properties.
            if ((style & FontStyle.Bold) > 0)
            {
                Bold = true;
            }
            if ((style & FontStyle.Italic) > 0)
            {
                Italic = true;
            }
            if ((style & FontStyle.Strikeout) > 0)
            {
                MsoTextStrike = MsoTextStrike.msoSingleStrike;
            }
            if ((style & FontStyle.Underline) > 0)
            {
                MsoTextUnderlineType = MsoTextUnderlineType.msoUnderlineSingleLine;
            }
            this.color = color;
        }

        public string Name
        {
            get
            {
                // The Far East face is used only if the language is Far East, the name is
                // non-empty, it is not a theme placeholder ("+mj-ea" or "+mn-ea", compared
                // ignoring case) and Fonts reports it as installed.
                bool flag = this.IsFarEast(this.MsoLanguageId) && !string.IsNullOrEmpty(this.NameFarEast) && !this.NameFarEast.Equals("+mj-ea", System.StringComparison.InvariantCultureIgnoreCase) && !this.NameFarEast.Equals("+mn-ea", System.StringComparison.InvariantCultureIgnoreCase) && Fonts.IsInstalled(this.NameFarEast);
                string  result;
                if (flag)
                {
                    result = this.NameFarEast;
                }
                else
                {
                    // Same test for complex-script languages with the "+mj-cs" and "+mn-cs"
                    // placeholders; if both tests fail, the Latin name is returned.
                    flag = (this.IsComplexScript(this.MsoLanguageId) && !string.IsNullOrEmpty(this.NameComplexScript) && !this.NameComplexScript.Equals("+mj-cs", System.StringComparison.InvariantCultureIgnoreCase) && !this.NameComplexScript.Equals("+mn-cs", System.StringComparison.InvariantCultureIgnoreCase) && Fonts.IsInstalled(this.NameComplexScript));
                    if (flag)
                    {
                        result = this.NameComplexScript;
                    }
                    else
                    {
                        result = this.NameLatin;
                    }
                }
                return result;
            }
            // Only the Latin name is replaced, so for a Far East or complex-script language the
            // getter can still return the other stored name.
            set
            {
                this.NameLatin = value;
            }
        }

        private string NameLatin { get; set; }

        private string NameComplexScript { get; set; }

        private string NameFarEast { get; set; }

        private MsoLanguageID MsoLanguageId { get; set; }

        public bool Bold { get; private set; }

        public bool Italic { get; private set; }

        public bool Underline
        {
            get { return MsoTextUnderlineType != MsoTextUnderlineType.msoNoUnderline; }
        }

        public bool StrikeOut
        {
            get { return MsoTextStrike != MsoTextStrike.msoNoStrike; }
        }

        public MsoTextUnderlineType MsoTextUnderlineType { get; private set; }

        public Color UnderlineColor { get; private set; }

        public bool Subscript { get; private set; }

        public bool Superscript { get; private set; }

        public float Size { get; private set; }

        private ColorInfo ColorInfo { get; set; }

        private System.Collections.Generic.List<GradientColorInfoBlend> GradientColorInfoBlends { get; set; }

        private MsoTextCaps MsoTextCaps { get; set; }

        /// <summary>
        /// Derived on every read from MsoTextCaps, so CreateDefaultFontInfo's later changes to
        /// MsoTextCaps show up here.
        /// </summary>
        public CapitalizationType CapitalizationType
        {
            get { return PowerPointTypeConverter.GetCapitalizationTypeFromOfficeTextCaps(MsoTextCaps); }
        }

        private MsoTextStrike MsoTextStrike { get; set; }

        public bool Shadow { get; private set; }

        public bool Highlight { get; private set; }

        /// <summary>
        /// Builds the GDI+ style from the stored flags; any underline type other than none maps to
        /// Underline and any strike type to Strikeout.
        /// </summary>
        public FontStyle FontStyle
        {
            get
            {
                FontStyle fontStyle = FontStyle.Regular;
                if (Bold)
                {
                    fontStyle|=FontStyle.Bold;
                }
                if (Italic)
                {
                    fontStyle |= FontStyle.Italic;
                }
                if (MsoTextUnderlineType != MsoTextUnderlineType.msoNoUnderline)
                {
                    fontStyle |= FontStyle.Underline;
                }
                if (MsoTextStrike != MsoTextStrike.msoNoStrike)
                {
                    fontStyle |= FontStyle.Strikeout;
                }

                return fontStyle;
            }
        }

        public Color GetColor(ISlideBase slideBase)
        {
            Color result;
            // An explicit colour wins; otherwise the dominant gradient blend is used when blends
            // exist, else the solid ColorInfo.
            if (this.color.IsEmpty)
            {
                result = (GradientColorInfoBlends == null
                    ? ColorInfo.GetColor(slideBase)
                    : GetDominantGradientColorInfoBlend().ColorInfo.GetColor(slideBase));
            }
            else
            {
                result = color;
            }
            return result;
        }

        public ThemeColor GetThemeColor(ISlideBase slideBase)
        {
            // A FontInfo made by the name/size/style/colour constructor has neither a gradient nor
            // colour info, so the theme colour is built from the plain colour.
            if (GradientColorInfoBlends == null && ColorInfo == null)
            {
                return ThemeColor.FromColor(color);
            }
            return  (GradientColorInfoBlends == null
                ? ColorInfo.GetThemeColor(slideBase)
                : GetDominantGradientColorInfoBlend().ColorInfo.GetThemeColor(slideBase));
        }

        public string GetThemeFont(ISlideBase slideBase)
        {
            // Compares the resolved Name with the slide's theme fonts and returns the "+major" or
            // "+minor" token on a match, or else the name itself.
            return Name.Equals(slideBase.ThemeFonts.MajorFontName) ? "+major" :
                Name.Equals(slideBase.ThemeFonts.MinorFontName) ? "+minor" : Name;
        }

        private FontInfo.GradientColorInfoBlend GetDominantGradientColorInfoBlend()
        {
            // Linear scan for the largest factor; the test is strictly greater, so ties keep the
            // earlier blend. In the 0/0.3/1.0 example the first 0.35 blend wins, giving c1.
            FontInfo.GradientColorInfoBlend gradientColorInfoBlend = GradientColorInfoBlends[0];
            for (int i = 1; i < GradientColorInfoBlends.Count; i++)
            {
                bool flag = GradientColorInfoBlends[i].Factor > gradientColorInfoBlend.Factor;
                if (flag)
                {
                    gradientColorInfoBlend = GradientColorInfoBlends[i];
                }
            }
            return gradientColorInfoBlend;
        }

        /// <summary>
        /// True only for the listed language IDs; every other value, including a default language,
        /// counts as not complex script.
        /// </summary>
        private bool IsComplexScript(MsoLanguageID msoLanguageId)
        {
            bool result;
            switch (msoLanguageId)
            {
                case MsoLanguageID.msoLanguageIDArabic:
                case MsoLanguageID.msoLanguageIDHebrew:
                case MsoLanguageID.msoLanguageIDThai:
                case MsoLanguageID.msoLanguageIDVietnamese:
                case MsoLanguageID.msoLanguageIDArmenian:
                case MsoLanguageID.msoLanguageIDGeorgian:
                case MsoLanguageID.msoLanguageIDBengali:
                case MsoLanguageID.msoLanguageIDGujarati:
                case MsoLanguageID.msoLanguageIDOriya:
                case MsoLanguageID.msoLanguageIDTamil:
                case MsoLanguageID.msoLanguageIDTelugu:
                case MsoLanguageID.msoLanguageIDKannada:
                case MsoLanguageID.msoLanguageIDMalayalam:
                case MsoLanguageID.msoLanguageIDMongolian:
                case MsoLanguageID.msoLanguageIDTibetan:
                case MsoLanguageID.msoLanguageIDLao:
                case MsoLanguageID.msoLanguageIDKhmer:
                case MsoLanguageID.msoLanguageIDDivehi:
                case MsoLanguageID.msoLanguageIDTigrignaEthiopic:
                case MsoLanguageID.msoLanguageIDKashmiriDevanagari:
                case MsoLanguageID.msoLanguageIDYi:
                case MsoLanguageID.msoLanguageIDSyriac:
                case MsoLanguageID.msoLanguageIDCherokee:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// True only for the Chinese variants, Japanese and Korean listed below.
        /// </summary>
        private bool IsFarEast(MsoLanguageID msoLanguageId)
        {
            bool result;
            switch (msoLanguageId)
            {
                case MsoLanguageID.msoLanguageIDTraditionalChinese:
                case MsoLanguageID.msoLanguageIDJapanese:
                case MsoLanguageID.msoLanguageIDKorean:
                case MsoLanguageID.msoLanguageIDSimplifiedChinese:
                case MsoLanguageID.msoLanguageIDChineseHongKongSAR:
                case MsoLanguageID.msoLanguageIDChineseSingapore:
                case MsoLanguageID.msoLanguageIDChineseMacaoSAR:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns null when the frame has no descendant Text nodes, because fontInfo is never
        /// assigned and neither caps flag is true.
        /// </summary>
        public static FontInfo CreateDefaultFontInfo(XmlNode textFrameNode)
        {
            FontInfo fontInfo = null;
            bool allCaps;
            bool smallCaps;

            XmlNodeList textNodes = textFrameNode.SelectNodes("descendant::Text");
            // Both flags start true only when there is at least one Text node; any node that does
            // not report the matching capitalization clears its flag.
            allCaps = smallCaps = textNodes.Count > 0;
            if (textNodes.Count > 0)
            {
                fontInfo = new FontInfo(textNodes[0]);

                // Check all the text nodes for the same {all/small}caps setting
                foreach (XmlNode textNode in textNodes)
                {
                    // A new FontInfo is built for each node, so the returned object carries the
                    // fonts and colours of the last Text node read.
                    fontInfo = new FontInfo(textNode);

                    if (fontInfo.CapitalizationType != CapitalizationType.AllCaps)
                    {
                        allCaps = false;
                    }

                    if (fontInfo.CapitalizationType != CapitalizationType.SmallCaps)
                    {
                        smallCaps = false;
                    }
                }
            }

            // All caps takes priority; if neither flag survived, the caps read from the last node
            // are kept unchanged.
            if (allCaps)
            {
                fontInfo.MsoTextCaps = MsoTextCaps.msoAllCaps;
            }
            else if (smallCaps)
            {
                fontInfo.MsoTextCaps = MsoTextCaps.msoSmallCaps;
            }

            return fontInfo;
        }

        /// <summary>
        /// Pairs a gradient colour with the weight computed in the constructor;
        /// GetDominantGradientColorInfoBlend compares these weights.
        /// </summary>
        private sealed class GradientColorInfoBlend
        {
            public GradientColorInfoBlend(float factor, ColorInfo colorInfo)
            {
                Factor = factor;
                ColorInfo = colorInfo;
            }

            public float Factor { get; private set; }

            public ColorInfo ColorInfo { get; private set; }
        }
    }
}
