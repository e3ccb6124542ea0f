/*
 * Holds one named layout's settings (control layout, color scheme, string table and font) for
 * writing to XML and JSON. The two formats carry the font differently. XML writes FontName as the
 * font attribute. JSON skips Name and FontName and writes Html5FontName under "font" instead.
 * Html5FontName is worked out from FontName on every read, so changing FontName changes it too.
 * Name also serves as the item's key in keyed collections.
 */
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwLayout : bwInfiniteLifetimeMarshalByRefObject, IKeyedCollectionItem
    {
        public const string XML_NODE_NAME = "layout";

        /// <summary>
        /// Only the six-argument constructor sets this flag. Objects built through the
        /// parameterless constructor, as XmlSerializer builds them, always have it false, so their
        /// Html5FontName always goes through the annotating helper.
        /// </summary>
        private readonly bool useDeviceFonts;
        /// <summary>
        /// Every string starts empty, but the six-argument constructor stores its arguments as
        /// given, so a null passed in stays null.
        /// </summary>
        private string m_strName = "";
        private string m_strFontName = "";
        private string m_strControlLayout = "";
        private string m_strColorScheme = "";
        private string m_strStringTable = "";

        private string html5FontName = "";

        public bwLayout()
        {

        }

        /// <summary>
        /// Only the last parameter has a default. With useDeviceFonts left false, the JSON font
        /// value goes through Html5FontHelper.
        /// </summary>
        public bwLayout(string strName, string strControlLayout, string strColorScheme, string strStringTable, string strFontName, bool useDeviceFonts = false)
        {
            m_strName = strName;
            m_strFontName = strFontName;
            m_strControlLayout = strControlLayout;
            m_strColorScheme = strColorScheme;
            m_strStringTable = strStringTable;
            this.useDeviceFonts = useDeviceFonts;
        }

        [XmlAttribute("name")]
        [JsonIgnore]
        public string Name
        {
            set { m_strName = value; }
            get { return m_strName; }
        }

        [XmlAttribute("font")]
        [JsonIgnore]
        public string FontName
        {
            set { m_strFontName = value; }
            get { return m_strFontName; }
        }

        /// <summary>
        /// XmlIgnore overrides the XmlAttribute here, so this property reaches JSON only, as
        /// "font", and the XML font attribute comes from FontName alone.
        /// </summary>
        [XmlAttribute("font")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "font")]
        public string Html5FontName
        {
            set { html5FontName = value; }
            // With useDeviceFonts true the raw FontName is returned unchanged. Otherwise it is
            // passed to Html5FontHelper.AnnotateHtml5FontName on every read.
            get { return useDeviceFonts ? FontName : Html5FontHelper.AnnotateHtml5FontName(FontName); }
        }

        [XmlAttribute("controllayout")]
        [JsonProperty(PropertyName = "controllayout")]
        public string ControlLayout
        {
            set { m_strControlLayout = value; }
            get { return m_strControlLayout; }
        }

        [XmlAttribute("colorscheme")]
        [JsonProperty(PropertyName = "colorscheme")]
        public string ColorScheme
        {
            set { m_strColorScheme = value; }
            get { return m_strColorScheme; }
        }

        [XmlAttribute("string_table")]
        [JsonProperty(PropertyName = "string_table")]
        public string StringTable
        {
            set { m_strStringTable = value; }
            get { return m_strStringTable; }
        }

        /// <summary>
        /// Implemented explicitly, so the key is visible only through IKeyedCollectionItem.
        /// XmlIgnore keeps it out of XML, and renaming the layout changes its key.
        /// </summary>
        [XmlIgnore]
        string IKeyedCollectionItem.Key => Name;
    }
}
