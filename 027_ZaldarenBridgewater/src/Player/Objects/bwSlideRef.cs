using Zaldaren.Bridgewater.Common;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// A simple class used to store slide references. Used solely for serialization and deserialization purposes
    /// </summary>
    public sealed class bwSlideRef : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The slide Ref XML node name
        /// </summary>
        public const string XML_NODE_NAME = "slideref";
        private bool m_bShuffleInclude;
        private bool m_bLinkPrev;
        private bool m_bLinkNext;
        private bool m_bSkipReview;
        /// <summary>
        /// Slides appear in the menu by default, while the other flags default to false.
        /// </summary>
        private bool m_bShowInMenu = true;
        /// <summary>
        /// This stays null when the default constructor is used, and is written as the "id"
        /// attribute and JSON property.
        /// </summary>
        private string m_strSlideId;

        /// <summary>
        /// Default constructor
        /// </summary>
        public bwSlideRef()
        {
        }

        /// <summary>
        /// Constructor the all key properties
        /// </summary>
        /// <param name="strSlideId">The string ID</param>
        public bwSlideRef(string strSlideId, bool bShuffleInclude, bool bLinkPrev, bool bLinkNext)
        {
            // The link flags are assigned in next-then-prev order, but the parameters are in
            // prev-then-next order, so callers must pass them by position as declared.
            m_strSlideId = strSlideId;
            m_bShuffleInclude = bShuffleInclude;
            m_bLinkNext = bLinkNext;
            m_bLinkPrev = bLinkPrev;
        }

        /// <summary>
        /// The slide id
        /// </summary>
        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string SlideId
        {
            get { return m_strSlideId; }
            set { m_strSlideId = value; }
        }

        /// <summary>
        /// The shuffle include flag
        /// </summary>
        [XmlAttribute("shuffleinclude")]
        [JsonProperty(PropertyName = "shuffleinclude")]
        public bool ShuffleInclude
        {
            get { return m_bShuffleInclude; }
            set { m_bShuffleInclude = value; }
        }

        /// <summary>
        /// The link next flag
        /// </summary>
        [XmlAttribute("linknext")]
        [JsonProperty(PropertyName = "linknext")]
        public bool LinkNext
        {
            get { return m_bLinkNext; }
            set { m_bLinkNext = value; }
        }

        /// <summary>
        /// The link previous flag
        /// </summary>
        [XmlAttribute("linkprev")]
        [JsonProperty(PropertyName = "linkprev")]
        public bool LinkPrev
        {
            get { return m_bLinkPrev; }
            set { m_bLinkPrev = value; }
        }

        /// <summary>
        /// Skip in review and results navigation panel
        /// </summary>
        [XmlAttribute("skipreview")]
        [JsonProperty(PropertyName = "skipreview")]
        public bool SkipReview
        {
            get { return m_bSkipReview; }
            set { m_bSkipReview = value; }
        }

        /// <summary>
        /// Show in the slide nav
        /// </summary>
        [XmlAttribute("showinmenu")]
        [JsonProperty(PropertyName = "showinmenu")]
        public bool ShowInMenu
        {
            get { return m_bShowInMenu; }
            set { m_bShowInMenu = value; }
        }
    }
}
