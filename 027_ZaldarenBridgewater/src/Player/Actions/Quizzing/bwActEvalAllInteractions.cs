/*
 * Describes, as serializable data, a request to evaluate every interaction inside the quiz or
 * slide that a single bwValueRef points at. Equality and hashing use only that reference.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    ///  Action: Evaluates all interactions inside a quiz or slide 
    /// </summary>
    public sealed class bwActEvalAllInteractions
        : bwAction
    {
        public bwActEvalAllInteractions() { }
        /// <summary>
        /// Wraps the quiz id with the given value type, so callers can pass another type;
        /// eValueType.str is the default.
        /// </summary>
        public bwActEvalAllInteractions(string strQuizId, eValueType vtType = eValueType.str)
        {
            m_oObjRef = new bwValueRef(vtType, strQuizId);
        }

        public const string XML_NODE_NAME = "eval_all_interactions";

        [System.Xml.Serialization.XmlElement("objref")]
        [JsonPropertyAttribute(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }
        private bwValueRef m_oObjRef = null;

        public override bool Equals(object obj)
        {
            var act = obj as bwActEvalAllInteractions;
            if (act == null)
                return false;
            return this.ObjectRef == act.ObjectRef;
        }
        public override int GetHashCode()
        {
            return this.ObjectRef.GetHashCode();
        }
    }
}
