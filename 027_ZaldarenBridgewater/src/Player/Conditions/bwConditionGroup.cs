/*
 * Base class for group statements such as bwOr, bwNor and bwNand. It holds an ordered list of
 * child statements, and any child may itself be a group, which gives a nested condition tree.
 * AddCompare is a shortcut for appending a comparison. Equality ignores the order of the children,
 * and GetHashCode is built to agree with that.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Bridgewater.Player.Conditions
{

	/// <summary>
	/// contains condition statements
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
	public class bwConditionGroup : bwConditionStatement
	{
		private List<bwConditionStatement> m_oStatements;

		public bwConditionGroup()
			: base()
		{
			// Starts as an empty list so AddCompare and Equals can use it straight away.
			m_oStatements = new List<bwConditionStatement>();
		}

		/// <summary>
		/// append a compare statement to the group
		/// </summary>
		public bwCompare AddCompare(eCompareOp oOperator, string strValueA, eValueType typeA, string strValueB, eValueType typeB)
		{
			// Returns the new statement so the caller can keep adjusting it once it is already in
			// the list.
			var statement = new bwCompare(oOperator, strValueA, typeA, strValueB, typeB);
			m_oStatements.Add(statement);
			return statement;
		}

		/// <summary>
		/// All defined conditionals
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
		public List<bwConditionStatement> Statements
		{
			get
			{
				return m_oStatements;
			}
			set
			{
				m_oStatements = value;
			}
		}

        public override bool Equals(object obj)
        {
            var group = obj as bwConditionGroup;
            if (group == null)
            {
                return false;
            }

            // Lists with different child counts can never match after sorting, so this exits
            // early.
            if (Statements.Count != group.Statements.Count)
            {
                return false;
            }
            //Needed for NAND, NOR and other commutative (order does not matter) operations
            var s1 = new List<bwConditionStatement>(Statements);
            // The copies are sorted, not the lists themselves. Sorting uses IComparable, which
            // bwConditionStatement implements by comparing hash codes. Equal children hash
            // equally, so [x, y] and [y, x] both sort into the same order and then match pair by
            // pair.
            s1.Sort();
            var s2 = new List<bwConditionStatement>(group.Statements);
            s2.Sort();
            for (int i = 0; i < s1.Count; i++)
            {
                // Uses the statement operator !=, so children are compared with their own Equals,
                // which recurses through this method for nested groups.
                if (s1[i] != s2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
           // Order-independent combination of the statement hashes, matching Equals.
           int hash = 0;
           foreach (var statement in Statements)
           {
               // Addition wraps silently on overflow inside unchecked, and a null child adds 0.
               unchecked { hash += statement == null ? 0 : statement.GetHashCode(); }
           }
           return hash;
        }
	}
}
