/*
 * Reference from a quiz to another quiz by id, with a weight and a must-pass flag.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwQuizRef : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "quizref";

        /// <summary>
        /// Null with the parameterless constructor; XmlSerializer omits null attributes, so no id
        /// attribute is written in that case.
        /// </summary>
        private string m_strQuizId;
        /// <summary>
        /// Weight is 10 after the parameterless constructor and on an XML read without a weight
        /// attribute; the two-argument constructor replaces it.
        /// </summary>
        private int m_nWeight = 10;
        private bool m_bMustPass = false;

        public bwQuizRef()
        {
        }

        public bwQuizRef(string strQuizId, int nWeight)
        {
            m_strQuizId = strQuizId;
            m_nWeight = nWeight;
        }

        [XmlAttribute("id")]
        [JsonProperty(PropertyName = "id")]
        public string QuizId
        {
            get { return m_strQuizId; }
            set { m_strQuizId = value; }
        }

        [XmlAttribute("weight")]
        public int Weight
        {
            get { return m_nWeight; }
            set { m_nWeight = value; }
        }

        [XmlAttribute("mustpass")]
        [JsonProperty(PropertyName = "mustpass")]
        public bool MustPass
        {
            get { return m_bMustPass; }
            set { m_bMustPass = value; }
        }
    }
}
