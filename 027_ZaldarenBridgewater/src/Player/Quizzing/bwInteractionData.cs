/*
 * Id and LMS text pair used for both the choices and the statements of an interaction;
 * bwInteraction builds its data paths and text lookups from the Id.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwInteractionData : bwInfiniteLifetimeMarshalByRefObject
    {
        private string m_strId = "";
        private string m_strLMSText = "";

        public bwInteractionData()
        {
        }

        public bwInteractionData(string strId, string strLMSText)
        {
            m_strId = strId;
            m_strLMSText = strLMSText;
        }

        /// <summary>
        /// Only LMSText gets a JsonProperty name in this type; Id is written as the XML id
        /// attribute.
        /// </summary>
        [XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        [XmlAttribute("lmstext")]
        [JsonProperty(PropertyName = "lmstext")]
        public string LMSText
        {
            get { return m_strLMSText; }
            set { m_strLMSText = value; }
        }
    }
}
