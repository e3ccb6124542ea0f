/*
 * A sound entry that pairs an id with a URL, both XML attributes of a "sound" element and both
 * empty strings by default.
 */
namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwSound : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "sound";

        private string m_strId = "";
        private string m_strUrl = "";


        public bwSound()
        {

        }

        /// <summary>
        /// Stores the arguments as given, without checking for null or empty values.
        /// </summary>
        public bwSound(string strId, string strUrl)
        {
            m_strId = strId;
            m_strUrl = strUrl;
        }


        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        [System.Xml.Serialization.XmlAttribute("url")]
        public string Url
        {
            get { return m_strUrl; }
            set { m_strUrl = value; }
        }
    }
}
