/*
 * An id and text pair: the id is an XML attribute and the text becomes the element's content,
 * named "Text" in JSON. Both start empty, but the two-argument constructor stores whatever it is
 * given, including null.
 */
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Common
{
    /// <summary>
    /// bwString.
    /// </summary>
    public sealed class bwString : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "string";

        private string m_strId = "";
        private string m_strText = "";

        public bwString()
        {
        }

        public bwString(string strId, string strText)
        {
            m_strId = strId;
            m_strText = strText;
        }


        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        [System.Xml.Serialization.XmlText]
        [JsonProperty(PropertyName = "Text")]
        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }
    }
}
