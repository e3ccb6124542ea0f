/*
 * Evaluate statement that pairs a statement id with a choice id, both stored as XML attributes and
 * given lower-case JSON names.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwEvalStatementPair : bwEvalStatement
    {
        public const string XML_NODE_NAME = "pair";

        private string m_strChoiceId = "";
        private string m_strStatementId = "";

        public bwEvalStatementPair()
        { }

        /// <summary>
        /// Arguments come statement first, then choice: new bwEvalStatementPair("s1", "c2") sets
        /// StatementId to "s1" and ChoiceId to "c2".
        /// </summary>
        public bwEvalStatementPair(string strStatementId, string strChoiceId)
        {
            m_strChoiceId = strChoiceId;
            m_strStatementId = strStatementId;
        }

        [XmlAttribute("choiceid")]
        [JsonProperty(PropertyName = "choiceid")]
        public string ChoiceId
        {
            get { return m_strChoiceId; }
            set { m_strChoiceId = value; }
        }

        [XmlAttribute("statementid")]
        [JsonProperty(PropertyName = "statementid")]
        public string StatementId
        {
            get { return m_strStatementId; }
            set { m_strStatementId = value; }
        }
    }
}
