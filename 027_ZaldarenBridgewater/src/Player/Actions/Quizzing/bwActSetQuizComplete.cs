/*
 * Describes, as serializable data, a request to mark a referenced quiz as complete. The quiz is
 * named by a single bwValueRef, which alone decides equality and hashing.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Sets a quiz as complete
    /// </summary>
    public sealed class bwActSetQuizComplete
        : bwAction
    {
        public bwActSetQuizComplete() { }
        /// <summary>
        /// Tags the reference text with the caller's value type, eValueType.str by default.
        /// </summary>
        public bwActSetQuizComplete(string strObjectRef, eValueType type = eValueType.str)
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
        }

        public const string XML_NODE_NAME = "setquizcomplete";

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
            var act = obj as bwActSetQuizComplete;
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
