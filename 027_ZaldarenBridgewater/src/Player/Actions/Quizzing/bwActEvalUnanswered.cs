/*
 * Describes, as serializable data, a request to mark the unanswered questions of a referenced quiz
 * as incorrect.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Evaluates any unanswered questions as incorrect
    /// </summary>
    public sealed class bwActEvalUnanswered
        : bwAction
    {
        public bwActEvalUnanswered() { }
        /// <summary>
        /// This class overrides neither Equals nor GetHashCode, so comparison comes from its base
        /// classes. The quiz id is stored with the given value type, eValueType.str by default.
        /// </summary>
        public bwActEvalUnanswered(string strQuizId, eValueType vtType = eValueType.str)
        {
            m_oObjRef = new bwValueRef(vtType, strQuizId);
        }

        public const string XML_NODE_NAME = "eval_all_unanswered";

        [System.Xml.Serialization.XmlElement("objref")]
        [JsonPropertyAttribute(PropertyName = "objRef")]
        public bwValueRef ObjectRef
        {
            get { return m_oObjRef; }
            set { m_oObjRef = value; }
        }
        private bwValueRef m_oObjRef = null;
    }
}
