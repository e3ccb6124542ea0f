/*
 * Describes, as serializable data, a request to reset a quiz referenced through a bwValueRef. It
 * derives from bwActNavigation and adds only that reference, which alone decides equality and
 * hashing.
 */
using System;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    ///  Action: resets a quiz by removing any detected correct or wrong interactions
    /// </summary>
    public sealed class bwActResetQuiz
        : bwActNavigation
    {
        public bwActResetQuiz() { }
        /// <summary>
        /// Tags the reference text with the given value type, which is eValueType.str unless the
        /// caller passes another.
        /// </summary>
        public bwActResetQuiz(string strObjectRef, eValueType type = eValueType.str)
        {
            m_oObjRef = new bwValueRef(type, strObjectRef);
        }

        public const string XML_NODE_NAME = "resetquiz";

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
            var act = obj as bwActResetQuiz;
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
