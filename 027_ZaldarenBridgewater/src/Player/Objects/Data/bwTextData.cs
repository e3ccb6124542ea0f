using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects.VarText;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Data record for a piece of text on a stage object: its id, the link it was made for and
    /// its vector text or variable text.
    /// </summary>
    public sealed class bwTextData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
    {
        public const string XML_NODE_NAME = "textdata";

        /// <summary>
        /// Required for the xml serializer.
        /// </summary>
        public bwTextData()
        {
        }

        public bwTextData(string textId, string linkId, string translationUnitId)
        {
            Id = textId;
            LinkId = linkId;
            TranslationUnitId = translationUnitId;
        }

        /// <summary>
        /// Variable text: the text (varTextData) in a box of width by height, its alignment,
        /// wrapping, shadow and scrolling, the link it was made for, whether the player shows it in
        /// a device font, and the id of its translation unit.
        /// </summary>
        public bwTextData(string textId, IVarTextData varTextData, int width, int height, eVAlign valign, bool wrap,
            bool textShadow, bool scroll, string linkId, bool deviceFont, string id)
            : this(textId, linkId, id)
        {
            Type = TextType.vartext;
            VarTextData = varTextData;
            Width = width;
            Height = height;
            VAlign = valign;
            Wrap = wrap;
            Shadow = textShadow;
            Scroll = scroll;
            UseDeviceFont = deviceFont;
        }

        /// <summary>
        /// Text data of one of several texts of an object; index is its place among them.
        /// </summary>
        public bwTextData(string textId, string linkId, string translationUnitId, int index)
            : this(textId, linkId, translationUnitId)
        {
            Index = index;
        }

        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// The link the text was added for; shapes look text up by it.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public string LinkId { get; set; }

        [XmlAttribute("tuid")]
        [JsonProperty(PropertyName = "tuid", NullValueHandling = NullValueHandling.Ignore)]
        public string TranslationUnitId { get; set; }

        [XmlAttribute("alttext")]
        [JsonIgnore]
        public string AltText { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "altText")]
        public string JsonAltText => JsonUtils.EncodeVarText(AltText);

        [XmlAttribute("lmstext")]
        [JsonProperty(PropertyName = "lmstext")]
        public string LMSText { get; set; }

        /// <summary>
        /// The reference of the (per-language) text this shows in the string table; null for plain
        /// text.
        /// </summary>
        [XmlElement("vartext")]
        [JsonProperty(PropertyName = "vartext", NullValueHandling = NullValueHandling.Ignore)]
        public bwLanguageTextReference VarTextRef { get; set; }

        [XmlElement("vectortext")]
        [JsonProperty(PropertyName = "vectortext", NullValueHandling = NullValueHandling.Ignore)]
        public bwVectorData VectorText { get; set; }

        [XmlAttribute("index")]
        [JsonProperty(PropertyName = "index")]
        public int Index { get; set; }

        [XmlAttribute("type")]
        [JsonProperty(PropertyName = "type")]
        public TextType Type { get; set; } = TextType.vectortext;

        [XmlAttribute("width")]
        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }

        [XmlAttribute("xpos")]
        [JsonProperty(PropertyName = "xpos")]
        public int XPos { get; set; }

        [XmlAttribute("ypos")]
        [JsonProperty(PropertyName = "ypos")]
        public int YPos { get; set; }

        /// <summary>
        /// Where the accessible text stands, relative to XPos and YPos.
        /// </summary>
        [XmlAttribute("xaccoffset")]
        [JsonProperty(PropertyName = "xaccoffset")]
        public int XAccOffset { get; set; }

        [XmlAttribute("yaccoffset")]
        [JsonProperty(PropertyName = "yaccoffset")]
        public int YAccOffset { get; set; }

        /// <summary>
        /// The offset of the vector text's origin from the object's, where its drawing does not
        /// start at 0,0.
        /// </summary>
        [XmlAttribute("originxoffset")]
        [JsonProperty(PropertyName = "originxoffset")]
        public float OriginXOffset { get; set; }

        [XmlAttribute("originyoffset")]
        [JsonProperty(PropertyName = "originyoffset")]
        public float OriginYOffset { get; set; }

        [XmlAttribute("usedevicefont")]
        [JsonProperty(PropertyName = "usedevicefont")]
        public bool UseDeviceFont { get; set; }

        [XmlAttribute("valign")]
        [JsonProperty(PropertyName = "valign")]
        public eVAlign VAlign { get; set; }

        [XmlAttribute("wrap")]
        [JsonProperty(PropertyName = "wrap")]
        public bool Wrap { get; set; } = true;

        [XmlAttribute("shadow")]
        [JsonProperty(PropertyName = "shadow")]
        public bool Shadow { get; set; }

        [XmlAttribute("scroll")]
        [JsonProperty(PropertyName = "scroll")]
        public bool Scroll { get; set; }

        /// <summary>
        /// The index of the shadow sprite drawn under the text, -1 for none.
        /// </summary>
        [XmlAttribute("shadowindex")]
        [JsonProperty(PropertyName = "shadowindex")]
        public int ShadowIndex { get; set; } = -1;

        [XmlAttribute("alttextoverridestext")]
        [JsonProperty(PropertyName = "alttextoverridestext")]
        public bool AltTextOverridesText { get; set; }

        [XmlElement("alttextref")]
        [JsonProperty(PropertyName = "alttextref", NullValueHandling = NullValueHandling.Ignore)]
        public bwLanguageTextReference AltTextRef { get; set; }

        /// <summary>
        /// The text itself, for variable, accessible and plain text.
        /// </summary>
        [XmlElement("text")]
        [JsonProperty(PropertyName = "text", NullValueHandling = NullValueHandling.Ignore)]
        public string VarText { get; set; }

        /// <summary>
        /// The text as HTML, for accessible text.
        /// </summary>
        [XmlElement("html")]
        [JsonProperty(PropertyName = "html", NullValueHandling = NullValueHandling.Ignore)]
        public string HtmlText { get; set; }

        /// <summary>
        /// The variable text in the form the player reads; VarText stays null when this is set.
        /// </summary>
        [XmlIgnore]
        [JsonProperty(PropertyName = "vartextdata", NullValueHandling = NullValueHandling.Ignore)]
        public IVarTextData VarTextData { get; set; }

        [XmlElement(bwLink.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "links", NullValueHandling = NullValueHandling.Ignore)]
        public List<bwLink> Links { get; set; }

        public void AddLink(bwLink link)
        {
            Links ??= new List<bwLink>();
            Links.Add(link);
        }

        /// <summary>
        /// Makes this the accessible text of its object: the box it fills, its alignment, wrapping,
        /// shadow and scrolling, and the text as HTML (htmlText) and in the player's form
        /// (html5Text). id, where given, becomes the text's id.
        /// </summary>
        public void AddAccessibleText(int width, int height, eVAlign valign, bool wrap, bool shadow,
            string htmlText, IVarTextData html5Text, bool scroll, string id = null)
        {
            Type = TextType.acctext;
            Width = width;
            Height = height;
            VAlign = valign;
            Wrap = wrap;
            Shadow = shadow;
            HtmlText = htmlText;
            VarTextData = html5Text;
            Scroll = scroll;
            if (id is not null)
            {
                Id = id;
            }
        }
    }
}
