/*
 * Describes, as serializable data, a change to a named shared variable: a variable name, an
 * operator and an optional operand held in a bwValueRef. XML and JSON serialization read and write
 * it through the attributed properties, and equality and hashing are built from the same three
 * values.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Action: Adjusts a shared variable with a value
    /// </summary>
    public sealed class bwActAdjustVar
        : bwAction
    {
        public bwActAdjustVar() { }
        /// <summary>
        /// Leaves ValueRef null, so the action carries only a name and an operator. GetHashCode
        /// checks for that null before hashing the operand.
        /// </summary>
        public bwActAdjustVar(string strVarName, eVarOperator oOperator) 
        {
            m_strVariableName = strVarName;
            m_oOperator = oOperator;
        }
        /// <summary>
        /// Wraps the raw text and its value type in a new bwValueRef. For example, passing
        /// eValueType.str with "5" stores the operand text "5" tagged as a plain string.
        /// </summary>
        public bwActAdjustVar(string strVarName, eVarOperator oOperator, eValueType vtType, string strValue)
            : this(strVarName, oOperator)
        {
            m_strVariableName = strVarName;
            m_oOperator = oOperator;
            m_oValueRef = new bwValueRef(vtType, strValue);
        }
        /// <summary>
        /// Tags the operand as eValueType.stringL10nRef, so it holds a language text reference
        /// instead of literal text.
        /// </summary>
        public bwActAdjustVar(string strVarName, eVarOperator oOperator, bwLanguageTextReference valueTextRef)
            : this(strVarName, oOperator)
        {
            m_strVariableName = strVarName;
            m_oOperator = oOperator;
            m_oValueRef = new bwValueRef(eValueType.stringL10nRef, valueTextRef);
        }

        public const string XML_NODE_NAME = "adjustvar";

        /// <summary>
        /// Name of the variable
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("variable")]
        [JsonPropertyAttribute(PropertyName = "variable")]
        public string VarName
        {
            get { return m_strVariableName; }
            set { m_strVariableName = value; }
        }
        private string m_strVariableName = "";

        /// <summary>
        /// Operator to be used
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("operator")]
        public eVarOperator Operator
        {
            get { return m_oOperator; }
            set { m_oOperator = value; }
        }
        /// <summary>
        /// A default-constructed action uses assign until deserialization or the setter replaces
        /// it.
        /// </summary>
        private eVarOperator m_oOperator = eVarOperator.assign;

        /// <summary>
        /// Value that will be used as the operand
        /// </summary>
        [System.Xml.Serialization.XmlElement("value")]
        [JsonPropertyAttribute(PropertyName = "value")]
        public bwValueRef ValueRef
        {
            get { return m_oValueRef; }
            set { m_oValueRef = value; }
        }
        private bwValueRef m_oValueRef = null;

        public override bool Equals(object obj)
        {
            var act = obj as bwActAdjustVar;
            if (act == null)
                return false;
            return this.VarName == act.VarName && this.ValueRef == act.ValueRef && this.Operator == act.Operator;
        }
        public override int GetHashCode()
        {
            // Combines the three parts with XOR. VarName starts as an empty string, so a default
            // instance can be hashed. ValueRef starts null, so it is mixed in only when present.
            int iHashCode = (this.VarName.GetHashCode()) ^ (this.Operator.GetHashCode());
            if (this.ValueRef != null)
                iHashCode ^= (this.ValueRef.GetHashCode());
            return iHashCode;
        }
    } // End class
}
