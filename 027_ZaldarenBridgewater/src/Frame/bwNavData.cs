/*
 * Gathers the navigation data written as nav_data: an outline of links and a list of per-slide
 * search text entries. AddSlideText wraps each slide's text in a bwSearchText and creates the
 * search list on its first call. SearchData therefore stays null until text is added or a list is
 * assigned. The outline is set only through OutlineData.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwNavData : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "nav_data";

        /// <summary>
        /// Null until OutlineData is assigned; nothing in this class creates it.
        /// </summary>
        private bwNavOutlineData m_oOutline;
        private List<bwSearchText> m_lSearchData;

        public bwNavData()
        {
        }

        /// <summary>
        /// Appends in call order and does not check for duplicates. Calling it twice for the same
        /// slide id gives two slidetext entries.
        /// </summary>
        public void AddSlideText(string strSlideId, string strText, bool bSlideBank, eLinkType linkType)
        {
            if (m_lSearchData == null)
            {
                m_lSearchData = new List<bwSearchText>();
            }

            // All four arguments are passed explicitly, overriding bwSearchText's optional
            // defaults.
            m_lSearchData.Add(new bwSearchText(strSlideId, strText, bSlideBank, linkType));
        }

        [XmlElement("outline")]
        [JsonProperty(PropertyName = "outline")]
        public bwNavOutlineData OutlineData
        {
            set { m_oOutline = value; }
            get { return m_oOutline; }
        }

        [XmlArray("search")]
        [XmlArrayItem(typeof(bwSearchText), ElementName = "slidetext")]
        [JsonProperty(PropertyName = "search")]
        public List<bwSearchText> SearchData
        {
            set { m_lSearchData = value; }
            get { return m_lSearchData; }
        }
    }
}
