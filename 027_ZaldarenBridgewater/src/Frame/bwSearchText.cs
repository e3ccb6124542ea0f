/*
 * Holds the searchable text of one slide, written as a slidetext element. Its attributes carry the
 * slide id, slide bank flag and link type, and its element content is the text itself.
 * bwNavData.AddSlideText creates these from explicit arguments.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwSearchText : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "slidetext";

        private bool m_bSlideBank;
        private eLinkType m_eType;
        private string m_strText = "";
        private string m_strSlideId = "";

        public bwSearchText()
        {
        }

        /// <summary>
        /// The optional parameters default to not from the slide bank and eLinkType.Slide.
        /// bwNavData.AddSlideText always passes all four.
        /// </summary>
        public bwSearchText(string strSlideId, string strText, bool bSlideBank = false, eLinkType eType = eLinkType.Slide)
        {
            m_strSlideId = strSlideId;
            m_bSlideBank = bSlideBank;
            m_strText = strText;
            m_eType = eType;
        }

        [XmlAttribute("slideid")]
        [JsonProperty(PropertyName = "slideid")]
        public string SlideId
        {
            set { m_strSlideId = value; }
            get { return m_strSlideId; }
        }

        [XmlAttribute("slidebank")]
        [JsonProperty(PropertyName = "slidebank")]
        public bool SlideBank
        {
            set { m_bSlideBank = value; }
            get { return m_bSlideBank; }
        }

        /// <summary>
        /// No JsonProperty here, so JSON uses the property name Type.
        /// </summary>
        [XmlAttribute("type")]
        public eLinkType Type
        {
            set { m_eType = value; }
            get { return m_eType; }
        }

        /// <summary>
        /// XmlText makes the string the element's content rather than an attribute, while JSON
        /// names it Text.
        /// </summary>
        [XmlText]
        [JsonProperty(PropertyName = "Text")]
        public string Text
        {
            set { m_strText = value; }
            get { return m_strText; }
        }
    }
}
