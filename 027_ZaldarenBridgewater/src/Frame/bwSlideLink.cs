/*
 * A slide entry in the navigation outline that can hold its own child links, so outlines nest to
 * any depth. Each entry carries a slide id, display text, slide title, expand state, link type,
 * translation id and an optional empty-scene id. Its links list holds bwSlideLink or
 * bwSlideDrawRef children, created lazily by either AddLink overload. SlideTitle is kept out of
 * XML and reaches only JSON.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwSlideLink : bwOutlineLink, IOutlineLink, ITypedOutlineLink
    {
        public const string XML_NODE_NAME = "slidelink";
        
        private string m_strSlideId = "";
        private string m_strDisplayText = "";
        private string m_strSlideTitle = "";
        private string m_translationId = "";
        /// <summary>
        /// Has no initializer, unlike the other strings, so it stays null unless the six-argument
        /// constructor or the setter provides a value.
        /// </summary>
        private string m_strEmptySceneId;
        private bool m_bExpanded = false;
        /// <summary>
        /// No constructor sets this field, so it keeps the default value of eLinkType unless
        /// assigned through Type.
        /// </summary>
        private eLinkType m_eType;
        private List<bwOutlineLink> m_lLinks;

        public bwSlideLink()
        {
        }

        /// <summary>
        /// The four-argument form leaves the slide title empty and the empty-scene id null.
        /// </summary>
        public bwSlideLink(string strSlideId, bool bExpand, string text, string translationId)
        {
            m_strSlideId = strSlideId;
            m_bExpanded = bExpand;
            m_strDisplayText = text;
            m_translationId = translationId;
        }

        /// <summary>
        /// The outline AddLink methods use this six-argument form for every non-group link.
        /// </summary>
        public bwSlideLink(string strSlideId, bool bExpand, string text, string slideTitle, string translationId, string emptySceneId)
        {
            m_strSlideId = strSlideId;
            m_strEmptySceneId = emptySceneId;
            m_bExpanded = bExpand;
            m_strDisplayText = text;
            m_strSlideTitle = slideTitle;
            m_translationId = translationId;
        }

        /// <summary>
        /// Appends without null or duplicate checks and returns the same instance.
        /// </summary>
        public bwOutlineLink AddLink(bwOutlineLink oLink)
        {
            if (m_lLinks == null)
            {
                m_lLinks = new List<bwOutlineLink>();
            }
            m_lLinks.Add(oLink);

            return oLink;
        }

        /// <summary>
        /// Uses the same group rule as bwNavOutlineData.AddLink but adds to the list directly
        /// rather than through the object overload. For example, AddLink("s2", "Details") adds an
        /// expanded bwSlideLink with an empty title. Its translation id becomes null, replacing the
        /// empty default, and its empty-scene id is null.
        /// </summary>
        public bwOutlineLink AddLink(string strSlideId, string text, string slideTitle = "", bool bExpand = true, bool group = false, string translationId = null, string emptySceneId = null) 
        {
            // Needed because this overload bypasses the object overload that would otherwise
            // create the list.
            if (m_lLinks == null) {
                m_lLinks = new List<bwOutlineLink>();
            }

            bwOutlineLink oLink;

            if (group)
            {
                oLink = new bwSlideDrawRef(strSlideId);
            }
            else
            {
                oLink = new bwSlideLink(strSlideId, bExpand, text, slideTitle, translationId, emptySceneId);
            }

            m_lLinks.Add(oLink);
            return oLink;
        }

        [XmlAttribute("slideid")]
        [JsonProperty(PropertyName = "slideid")]
        public string SlideId
        {
            set { m_strSlideId = value; }
            get { return m_strSlideId; }
        }

        [XmlAttribute("emptySceneId")]
        [JsonProperty(PropertyName = "emptySceneId")]
        public string EmptySceneId
        {
            set { m_strEmptySceneId = value; }
            get { return m_strEmptySceneId; }
        }
        
        /// <summary>
        /// XmlIgnore takes precedence over the XmlAttribute, so the slide title is written only by
        /// JSON.
        /// </summary>
        [XmlAttribute("slidetitle")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "slidetitle")]
        public string SlideTitle
        {
            set { m_strSlideTitle = value; }
            get { return m_strSlideTitle; }
        }

        [XmlAttribute("displaytext")]
        [JsonProperty(PropertyName = "displaytext")]
        public string DisplayText
        {
            set { m_strDisplayText = value; }
            get { return m_strDisplayText; }
        }

        [XmlAttribute("expand")]
        [JsonProperty(PropertyName = "expand")]
        public bool Expanded
        {
            set { m_bExpanded = value; }
            get { return m_bExpanded; }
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
        /// Children use the same two element mappings as the top-level outline, which lets nesting
        /// repeat at any depth.
        /// </summary>
        [XmlArray("links")]
        [XmlArrayItem(typeof(bwSlideLink), ElementName = "slidelink")]
        [XmlArrayItem(typeof(bwSlideDrawRef), ElementName = "slidedrawref")]
        public List<bwOutlineLink> Links
        {
            set { m_lLinks = value; }
            get { return m_lLinks; }
        }

        [XmlAttribute("translationId")]
        [JsonProperty(PropertyName = "translationId")]
        public string TranslationId {
            set { m_translationId = value; }
            get { return m_translationId; }
        }
    }
}
