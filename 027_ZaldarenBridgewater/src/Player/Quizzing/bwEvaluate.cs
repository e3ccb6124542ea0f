/*
 * Holds the ordered list of statements for an answer's evaluate element. The constructor creates
 * the list, so AddStatement works at once unless the Statements setter has put null in its place.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwEvaluate : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "evaluate";

        private List<bwEvalStatement> m_lStatements;

        public bwEvaluate()
        {
            m_lStatements = new List<bwEvalStatement>();
        }

        public void AddStatement(bwEvalStatement statement)
        {
            m_lStatements.Add(statement);
        }

        /// <summary>
        /// Each item's element name comes from its runtime type, and on read the element name picks
        /// the subclass to create.
        /// </summary>
        [XmlElement(typeof(bwEvalStatementEquals), ElementName = "equals")]
        [XmlElement(typeof(bwEvalStatementOther), ElementName = "other")]
        [XmlElement(typeof(bwEvalStatementPair), ElementName = "pair")]
        [XmlElement(typeof(bwEvalStatementCondition), ElementName = "condition")]
        public List<bwEvalStatement> Statements
        {
            get { return m_lStatements; }
            set { m_lStatements = value; }
        }
    }
}
