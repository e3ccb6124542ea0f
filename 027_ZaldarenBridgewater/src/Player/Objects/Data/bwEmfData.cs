/*
 * Holds the link id, alternate text, LMS text and pixel size of one EMF item, all exposed as XML
 * attributes of an emfdata element. The properties are plain pass-throughs to their fields and
 * apply no checks.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Accessibility;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// EMF Data
    /// </summary>
    public sealed class bwEmfData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
    {
        public const string XML_NODE_NAME = "emfdata";

        #region Declarations
        string m_strLinkId = "";
        string m_strAltText = "";
        /// <summary>
        /// Unlike the two fields above, this one starts as null under the default constructor, so
        /// XmlSerializer writes no lmstext attribute until a value is set.
        /// </summary>
        string m_strLMSText;
        private int m_nWidth;
        private int m_nHeight;

        #endregion // Declarations
        /// <summary>
        /// EMF Data Constructor.
        /// </summary>
        public bwEmfData()
        {
        }

        /// <summary>
        /// The optional texts default to empty, so this path never leaves LMSText null; width and
        /// height are stored exactly as given.
        /// </summary>
        public bwEmfData(string strLinkId, int nWidth, int nHeight, string strAltText = "", string strLMSText = "")
        {
            m_strLinkId = strLinkId;
            m_nWidth = nWidth;
            m_nHeight = nHeight;
            m_strAltText = strAltText;
            m_strLMSText = strLMSText;
        }

        #region Properties

        [XmlAttribute("linkid")]
        public string LinkId
        {
            get
            {
                return m_strLinkId;
            }
            set
            {
                m_strLinkId = value;
            }
        }
        [XmlAttribute("alttext")]
        public string AltText
        {
            get
            {
                return m_strAltText;
            }
            set
            {
                m_strAltText = value;
            }
        }

        /// <summary>
        /// This is the only property given an explicit JSON name; Newtonsoft writes the others
        /// under their property names, so LinkId appears as LinkId in JSON but as linkid in XML.
        /// </summary>
        [XmlAttribute("lmstext"),
         JsonProperty(PropertyName = "lmstext")]
        public string LMSText
        {
            get
            {
                return m_strLMSText;
            }
            set
            {
                m_strLMSText = value;
            }
        }

        [XmlAttribute("width")]
        public int Width
        {
            get
            {
                return m_nWidth;
            }
            set
            {
                m_nWidth = value;
            }
        }
        [XmlAttribute("height")]
        public int Height
        {
            get
            {
                return m_nHeight;
            }
            set
            {
                m_nHeight = value;
            }
        }

        #endregion Properties
    }
}
