/*
 * Wraps one condition statement so it can sit in an evaluate block next to the equals, other and
 * pair statements.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Conditions;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwEvalStatementCondition : bwEvalStatement
    {
        public const string XML_NODE_NAME = "condition";
        private bwConditionStatement m_oCondition;

        public bwEvalStatementCondition()
        { }

        public bwEvalStatementCondition(bwConditionStatement oCondition)
        {
            m_oCondition = oCondition;
        }

        /// <summary>
        /// On write, XmlSerializer names the element after the runtime type, so a bwAnd instance
        /// becomes an and element; on read, the element name picks the class to create. A condition
        /// type missing from this list cannot be serialized through this property.
        /// </summary>
        [XmlElement(typeof(bwAnd), ElementName = "and")]
        [XmlElement(typeof(bwOr), ElementName = "or")]
        [XmlElement(typeof(bwNor), ElementName = "nor")]
        [XmlElement(typeof(bwNand), ElementName = "nand")]
        [XmlElement(typeof(bwCompare), ElementName = "compare")]
        [XmlElement(typeof(bwStateExists), ElementName = "stateexists")]
        [XmlElement(typeof(bwVarExists), ElementName = "varexists")]
        [XmlElement(typeof(bwActionGroupExists), ElementName = "actiongroupexists")]
        [XmlElement(typeof(bwIsDescendant), ElementName = "isdescendant")]
        [XmlElement(typeof(bwHitTestPoint), ElementName = "hittestpoint")]
        public bwConditionStatement Statement
        {
            get { return m_oCondition; }
            set { m_oCondition = value; }
        }
    }
}
