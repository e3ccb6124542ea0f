/*
 * Wraps a single root condition statement so it can be stored and serialized as one unit, and
 * equality is defined by that statement. Comparing two conditions with == goes through the
 * statement's own == and Equals. So conditions that hold structurally equal compares or groups
 * count as equal, even when they are separate objects.
 */
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    /// <summary>
    /// A Condition encapsulates logic statements such as AND, OR, NAND, NOR, Compare and Exists.
    /// </summary>
    public sealed class bwCondition : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XmlElement list on Statement maps each element name, such as and or compare, to a
        /// concrete class, so the XML element name decides which type is created on read. A new
        /// statement class needs its own entry there to be written or read.
        /// </summary>
        private bwConditionStatement m_oStatement;

        public bwCondition()
            : base()
        {
        }

        public bwCondition(bwConditionStatement statement)
            : base()
        {
            this.Statement = statement;
        }

        /// <summary>
        /// The condition statement.
        /// </summary>
        [XmlElement(typeof(bwAnd), ElementName = "and")]
        [XmlElement(typeof(bwOr), ElementName = "or")]
        [XmlElement(typeof(bwNor), ElementName = "nor")]
        [XmlElement(typeof(bwNand), ElementName = "nand")]
        [XmlElement(typeof(bwCompare), ElementName = "compare")]
        [XmlElement(typeof(bwHitTestPoint), ElementName = "hittestpoint")]
        [XmlElement(typeof(bwStateExists), ElementName = "stateexists")]
        [XmlElement(typeof(bwVarExists), ElementName = "varexists")]
        [XmlElement(typeof(bwActionGroupExists), ElementName = "actiongroupexists")]
        [XmlElement(typeof(bwIsDescendant), ElementName = "isdescendant")]
        [XmlElement(typeof(bwHasSlideText), ElementName = "hasslidetext")]
        [XmlElement(typeof(bwContainsText), ElementName = "containstext")]
        public bwConditionStatement Statement
        {
            get
            {
                return m_oStatement;
            }
            set
            {
                m_oStatement = value;
            }
        }

        public override bool Equals(object obj)
        {
            var example = obj as bwCondition;
            // Uses the statement operator ==, which treats two null statements as equal and
            // otherwise calls the statement's virtual Equals.
            return example != null
                   && Statement == example.Statement;
        }

        public override int GetHashCode()
        {
            // With no statement there is nothing to hash, so the base implementation is used.
            if (Statement == null)
            {
                return base.GetHashCode();
            }

            return Statement.GetHashCode();
        }

        /// <summary>
        /// Defined so that == on two conditions compares their statements instead of their
        /// references.
        /// </summary>
        public static bool operator ==(bwCondition left, bwCondition right)
        {
            //Check for null on left side.
            if (Object.ReferenceEquals(left, null))
            {
                if (Object.ReferenceEquals(right, null))
                {
                    //null == null = true.
                    return true;
                }

                //Only the left side is null.
                return false;
            }
            //Equals handles the case of null on right side.
            return left.Equals(right);
        }

        public static bool operator !=(bwCondition left, bwCondition right)
        {
            return !(left == right);
        }
    }
}
