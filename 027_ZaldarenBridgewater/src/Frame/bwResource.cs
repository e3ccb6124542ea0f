/*
 * Describes one resource link, written as the url, image, title and translationId attributes of a
 * resource element. bwResourceData.AddResource creates these. The fields start empty for the
 * parameterless constructor, while the four-argument constructor stores its arguments as given, so
 * a null argument leaves that attribute out of XML.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwResource : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "resource";

        private string m_strUrl = "";
        private string m_strImage = "";
        private string m_strTitle = "";
        private string m_translationId = "";

        public bwResource()
        {

        }

        /// <summary>
        /// Parameter order is url, image, title, translation id. All are strings, so swapped
        /// arguments are not caught by the compiler.
        /// </summary>
        public bwResource(string strUrl, string strImage, string strTitle, string translationId)
        {
            m_strUrl = strUrl;
            m_strImage = strImage;
            m_strTitle = strTitle;
            m_translationId = translationId;
        }

        [XmlAttribute("url")]
        public string Url
        {
            set { m_strUrl = value; }
            get { return m_strUrl; }
        }

        [XmlAttribute("image")]
        public string Image
        {
            set { m_strImage = value; }
            get { return m_strImage; }
        }

        [XmlAttribute("title")]
        public string Title
        {
            set { m_strTitle = value; }
            get { return m_strTitle; }
        }

        [XmlAttribute("translationId")]
        public string TranslationId {
            set { m_translationId = value; }
            get { return m_translationId; }
        }
    }
}
