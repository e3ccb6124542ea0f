/*
 * Evaluate statement that refers to one choice by id, with a flag for case-insensitive matching;
 * both values are written as XML attributes and carry lower-case JSON names.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwEvalStatementEquals : bwEvalStatement
    {
        public const string XML_NODE_NAME = "equals";

        private string m_strChoiceId = "";
        private bool m_bIgnoreCase = false;

        public bwEvalStatementEquals()
        { }

        /// <summary>
        /// IgnoreCase defaults to false, so new bwEvalStatementEquals("c1") gives ChoiceId "c1"
        /// with case-sensitive matching.
        /// </summary>
        public bwEvalStatementEquals(string strChoiceId, bool bIgnoreCase = false)
        {
            m_strChoiceId = strChoiceId;
            m_bIgnoreCase = bIgnoreCase;
        }

        [XmlAttribute("choiceid")]
        [JsonProperty(PropertyName = "choiceid")]
        public string ChoiceId
        {
            get { return m_strChoiceId; }
            set { m_strChoiceId = value; }
        }

        [XmlAttribute("ignorecase")]
        [JsonProperty(PropertyName = "ignorecase")]
        public bool IgnoreCase
        {
            get { return m_bIgnoreCase; }
            set { m_bIgnoreCase = value; }
        }
    }
}
