/*
 * Holds the top level of the navigation outline as one ordered list of links. Each link is either
 * a bwSlideLink or a bwSlideDrawRef, written as slidelink or slidedrawref under links. The string
 * overload of AddLink picks the link type from its group flag and then delegates to the object
 * overload. The object overload creates the list on first use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwNavOutlineData : bwInfiniteLifetimeMarshalByRefObject, IOutlineLink
    {
        public const string XML_NODE_NAME = "outline";

        private List<bwOutlineLink> m_lLinks;

        public bwNavOutlineData()
        {

        }

        /// <summary>
        /// Appends without null or duplicate checks and returns the same instance, so the caller
        /// can keep filling it, for example by adding child links.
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
        /// When group is true, only the slide id is used, as the draw id. For example,
        /// AddLink("s1", "Intro", group: true) adds a slidedrawref with drawid "s1" and drops the
        /// text, title, expand flag and ids. Otherwise a bwSlideLink gets every argument, including
        /// null translation and empty-scene ids.
        /// </summary>
        public bwOutlineLink AddLink(string strSlideId, string text, string slideTitle = "", bool bExpand = true, bool group = false, string translationId = null, string emptySceneId = null)
        {
            bwOutlineLink oLink;

            if (group)
            {
                oLink = new bwSlideDrawRef(strSlideId);
            }
            else
            {
                oLink = new bwSlideLink(strSlideId, bExpand, text, slideTitle, translationId, emptySceneId);
            }
            return AddLink(oLink);
        }

        /// <summary>
        /// XmlSerializer uses these two item mappings to choose the element name from each entry's
        /// runtime type.
        /// </summary>
        [XmlArray("links")]
        [XmlArrayItem(typeof(bwSlideLink), ElementName = "slidelink")]
        [XmlArrayItem(typeof(bwSlideDrawRef), ElementName = "slidedrawref")]
        public List<bwOutlineLink> Links
        {
            set { m_lLinks = value; }
            get { return m_lLinks; }
        }
    }
}
